/*
 * Reads and writes cross-section reference data as Shift-JIS text files with the .bsd extension in
 * one folder. Each file holds the name, the X unit name, the Y unit name and the point count,
 * followed by one "x,y" line per point; Save and Load must keep this layout in step. Save picks a
 * new unique file name when the data has none. LoadAll reads every .bsd file in the folder and
 * skips any file that fails to parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.Depth;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison
{
    /// <summary>
    /// 横断面データのデータファイルの保存・読込を行うクラスです。
    /// </summary>
    class ExtendSyteVexComparisonSectionDataPersister
    {
        private const string DataFileExtension = ".bsd";

        /// <summary>
        /// Shift-JIS is used for both writing and reading, so the text is decoded with the same
        /// encoding it was written in.
        /// </summary>
        private static readonly Encoding encoding = Encoding.GetEncoding("Shift-JIS");

        private string dataFolder;

        /// <summary>
        /// ExtendSyteVexComparisonSectionDataPersisterクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="dataFolder">データファイルが保存されたフォルダのパス</param>
        public ExtendSyteVexComparisonSectionDataPersister(string dataFolder)
        {
            this.dataFolder = dataFolder;
        }

        /// <summary>
        /// 横断面データを指定したパスに保存します。
        /// </summary>
        /// <param name="data">横断面データ</param>
        public void Save(ExtendSyteVexComparisonSectionData data)
        {
            // The folder is created on first save; until then LoadAll returns an empty array.
            var folder = new DirectoryInfo(this.dataFolder);
            if (folder.Exists == false)
            {
                folder.Create();
            }

            // Data that already has a path is written back to that same file, and its old contents
            // are replaced.
            var path = data.FileName;
            if (string.IsNullOrEmpty(path))
            {
                // A new name comes from the current time to the second. If that file exists, _1,
                // _2 and so on are tried in turn: with stamp.bsd and stamp_1.bsd both taken, the
                // result is stamp_2.bsd.
                var fileName = DateTime.Now.ToString("yyMMddHHmmss") + DataFileExtension;
                path = Path.Combine(folder.FullName, fileName);
                if (File.Exists(path))
                {
                    var fileNameOnly = Path.GetFileNameWithoutExtension(path);
                    var i = 1;
                    while (true)
                    {
                        var append = string.Format("{0}_{1}{2}", fileNameOnly, i.ToString(), DataFileExtension);
                        path = Path.Combine(folder.FullName, append);
                        if (File.Exists(path) == false)
                        {
                            break;
                        }
                        i++;
                    }
                }
                // The chosen path is stored on the data, so a later save overwrites this file and
                // Delete can find it.
                data.FileName = path;
            }
            using (var sw = new StreamWriter(path, false, encoding))
            {
                sw.WriteLine(data.Name);
                // Units are written by their enum name, which Load reads back with Enum.Parse.
                sw.WriteLine(Enum.GetName(typeof(D3Measurement.CalibrationUnit), data.SectionData.XUnit));
                sw.WriteLine(Enum.GetName(typeof(D3Measurement.CalibrationUnit), data.SectionData.YUnit));
                // The count line tells Load how many point lines follow.
                sw.WriteLine(data.SectionData.Length.ToString());
                for (var i = 0; i < data.SectionData.Length; i++)
                {
                    var x = ConvertToString(data.SectionData.SectionData.XValues[i]);
                    var y = ConvertToString(data.SectionData.SectionData.YValues[i]);
                    sw.Write(x);
                    sw.Write(",");
                    sw.WriteLine(y);
                }
            }

        }

        /// <summary>
        /// ファイルパスを指定して横断面データを読み込みます。
        /// </summary>
        public ExtendSyteVexComparisonSectionData Load(string file)
        {
            ExtendSyteVexComparisonSectionData data = null;
            using (var sr = new StreamReader(file, encoding))
            {
                var name = sr.ReadLine();
                var xunit = sr.ReadLine();
                // An unknown unit name makes Enum.Parse throw, and LoadAll then leaves this file
                // out.
                var xMeasureUnit = (D3Measurement.CalibrationUnit)Enum.Parse(typeof(D3Measurement.CalibrationUnit), xunit);
                var yunit = sr.ReadLine();
                var yMeasureUnit = (D3Measurement.CalibrationUnit)Enum.Parse(typeof(D3Measurement.CalibrationUnit), yunit);
                // Exactly this many point lines are read. In a shorter file ReadLine returns null
                // and Split throws; in a longer file the extra lines are never read.
                var length = int.Parse(sr.ReadLine());
                var xs = new double[length];
                var ys = new double[length];
                for (var i = 0; i < length; i++)
                {
                    var line = sr.ReadLine();
                    // Only the first two comma-separated fields are used.
                    var values = line.Split(',');
                    var x = ConvertToDouble(values[0]);
                    var y = ConvertToDouble(values[1]);
                    xs[i] = x;
                    ys[i] = y;
                }
                var sectionData = new ExtendDepthSectionData(
                    new ExtendSectionData(xs, ys, xMeasureUnit, yMeasureUnit)
                  );
                // The file path becomes the data's FileName, so saving the data again overwrites
                // the same file.
                data = new ExtendSyteVexComparisonSectionData(file, name, sectionData);

            }
            return data;
        }

        /// <summary>
        /// 指定したフォルダにある横断面データのデータファイルからすべての横断面データを読込ます。
        /// </summary>
        /// <returns>横断面データ</returns>
        public ExtendSyteVexComparisonSectionData[] LoadAll()
        {
            var curFolder = new DirectoryInfo(this.dataFolder);
            if (curFolder.Exists == false)
            {
                return new ExtendSyteVexComparisonSectionData[0];
            }
            // Only .bsd files directly in the folder are read; subfolders are not searched.
            FileInfo[] paths = curFolder.GetFiles("*" + DataFileExtension);

            var list = new List<ExtendSyteVexComparisonSectionData>();
            foreach (var info in paths)
            {
                // Any exception while loading drops that file from the result without stopping the
                // rest.
                try
                {
                    list.Add(this.Load(info.FullName));
                }
                catch
                {

                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 指定した横断面データのデータファイルを削除します。
        /// </summary>
        public void Delete(ExtendSyteVexComparisonSectionData data)
        {
            // Nothing is deleted when the data's file is not on disk.
            if (File.Exists(data.FileName))
            {
                File.Delete(data.FileName);
            }
        }

        private static string ConvertToString(double value)
        {
            return DataParser.ParseString(value);
        }


        private static double ConvertToDouble(string value)
        {
            // The text is parsed with the current culture's number format.
            return double.Parse(value);
        }
    }

}
