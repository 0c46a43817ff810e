using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// CSVデータを読み込むクラス
    /// </summary>
    partial class CsvFilePersister : IFilePersister, ID3FileDataPersister
    {
        public CsvFilePersister()
        {
        }

        #region IFilePersister メンバー

        /// <summary>
        /// テクスチャデータの必要性
        /// </summary>
        public virtual bool IsNeedsTexture
        {
            get
            {
                return false;
            }
        }

        public virtual D3ViewerData Load(string strFileName, IFileLoadParameter parameter)
        {
            CsvFileLoadParameter csvParam = parameter as CsvFileLoadParameter;
            CsvFileDataLoadParameter headerParam = csvParam.FileDataLoadParameter;
            CsvD3ViewerDataCreateParameter dataParam = csvParam.D3ViewerDataCreateParameter;

            return LoadD3FileData(strFileName, headerParam).CreateD3ViewerData(dataParam);
        }

        /// <summary>
        /// 形状データのみ保存する
        /// </summary>
        /// <param name="strFileName">ファイル名</param>
        /// <param name="data">d3viewerデータ</param>
        public virtual void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker, System.Drawing.Rectangle rect)
        {
            StreamWriter pWriter = new StreamWriter(strFileName);
            try
            {
                for (int sy = rect.Top; sy < rect.Bottom; ++sy)
                {
                    for (int sx = rect.Left; sx < rect.Right; ++sx)
                    {
                        double x = data.ModelData.Calibration * (sx - rect.Left);
                        pWriter.Write(x.ToString(CultureInfo.InvariantCulture));
                        pWriter.Write(",");

                        double y = data.ModelData.Calibration * (sy - rect.Top);
                        pWriter.Write(y.ToString(CultureInfo.InvariantCulture));
                        pWriter.Write(",");

                        double sh = data.ModelData.GCalibration * (data.GetHeight(sx, sy));
                        double h = data.ModelData.Offset + sh;
                        pWriter.Write(h.ToString(CultureInfo.InvariantCulture));

                        pWriter.WriteLine("");
                    }

                    if (null != backgroundWorker)
                    {
                        backgroundWorker.ReportProgress((int)(((double)(sy - rect.Top + 1) / (double)rect.Height) * 100.0));

                        if (backgroundWorker.CancellationPending)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                pWriter.Close();
            }
        }


        public virtual void Save(string strFileName, D3ViewerData data, System.Drawing.Rectangle rect)
        {
            Save(strFileName, data, null, rect);
        }

        public virtual void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, data.ModelData.ImageWidth, data.ModelData.ImageHeight);
            Save(strFileName, data, backgroundWorker, rect);
        }

        public virtual void Save(string strFileName, D3ViewerData data)
        {
            Save(strFileName, data, null);
        }

        #endregion

        #region ID3FileDataPersister メンバー

        /// <summary>
        /// 指定された形状データファイルを読み込む
        /// </summary>
        /// <param name="strFileName"></param>
        /// <returns></returns>
        public virtual ID3FileData LoadD3FileData(string strFileName, ID3FileDataLoadParameter parameter)
        {
            CsvFileDataLoadParameter param = parameter as CsvFileDataLoadParameter;

            // logファイルが存在すれば、ログを取得する
            String logFileName = Path.GetFileNameWithoutExtension(strFileName);
            String BLogName = String.Format("b_{0}.log", logFileName);
            String logFileNameWithPath = Path.Combine(Path.GetDirectoryName(strFileName), BLogName);

            BinFilePersister pInfo = new BinFilePersister();
            BinFormatLogData logData = pInfo.LoadLogData(logFileNameWithPath);


            TextFileReader reader = null;
            try
            {
                reader = new TextFileReader(strFileName);

                String sLine = reader.ReadLine();
                reader.SeekToOrigin();

                // ヘッダから読み込む
                Int32 dataStart = 0;
                if (sLine.StartsWith(Constants.strExclusiveFormat) == true)
                {
                    int nLine = 0;

                    while (true)
                    {
                        sLine = reader.ReadLine();
                        if (null == sLine)
                        {
                            throw new System.IO.InvalidDataException();
                        }
                        ++nLine;

                        if (sLine == "#")
                        {
                            dataStart = nLine;
                            break;
                        }
                    }
                }
                else
                {
                    // たまにnikon か omoca のフォーマットがある
                    try
                    {
                        CsvHeightFileData bellerioData = CsvHeightFileData.CreateFileData(strFileName, reader);
                        if (null != bellerioData)
                        {
                            bellerioData.BinFormatLogData = logData;
                            return bellerioData;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    reader.SeekToOrigin();
                    dataStart = 0;
                }


                // ファイルデータを読む
                CsvFileData ret = LoadXYZData(reader, dataStart, strFileName, param);
                ret.BinFormatLogData = logData;
                return ret;
            }
            catch (Exception ex)
            {
                MiraTo.D3Viewer.Core.Logging.TraceLog.WriteExceptionInfo(ex);
                throw ex;
            }
            finally
            {
                if (null != reader)
                {
                    reader.Dispose();
                }
            }
        }
        #endregion



        #region モデル生成メソッド

#if true
        protected static Int32 CompareMatrix(MiraTo.D2Model.Roi.Point3D x, MiraTo.D2Model.Roi.Point3D y)
        {
            // compare Y
            if (x.Y < y.Y)
            {
                return -1;
            }
            if (x.Y > y.Y)
            {
                return 1;
            }

            // compare X
            if (x.X < y.X)
            {
                return -1;
            }
            if (x.X > y.X)
            {
                return 1;
            }
            return 0;

        }
#endif

#region Private Functions
        /// <summary>
        /// ファイルの各データ行を読む
        /// </summary>
        private unsafe void ReadLines(TextFileReader reader, Int32 offsetLine, List<MiraTo.D2Model.Roi.Point3D> points, float* outXMin, float* outXMax, float* outYMin, float* outYMax, float* outHMin, float* outHMax, bool* hasEmpty)
        {

            // カンマで分ける
            char[] separators = { ',', '\t', ' ' };

            // ファイル位置を補正
            Int32 dataStart = 0;

            while (true)
            {
                String sLine = reader.ReadLine();
                if (null == sLine)
                {
                    throw new System.IO.InvalidDataException();
                }

                foreach (Char strSparrator in separators)
                {
                    // Fields split at commas cannot hold decimal commas, so they are read with the
                    // invariant culture that Save writes; other separators keep the current culture.
                    IFormatProvider format = (strSparrator == ',') ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
                    // X sep Y sep Height sep
                    String[] vals = sLine.Split(strSparrator);
                    int size = vals.Length;

                    if (size >= 3)
                    {
                        int value_num = 0;

                        for (int j = 0; j < size; ++j)
                        {
                            float fVal;
                            if (float.TryParse(vals[j], NumberStyles.Float | NumberStyles.AllowThousands, format, out fVal))
                            {
                                ++value_num;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (value_num >= 2)
                        {
                            // 以降をそのまま読む
                            reader.SeekToOrigin();

                            // 先に空白行を飛ばす
                            for (int line_off = dataStart + offsetLine; line_off > 0; --line_off)
                            {
                                reader.ReadLine();
                            }

                            float xMin = float.MaxValue, xMax = float.MinValue;
                            float yMin = float.MaxValue, yMax = float.MinValue;
                            float hMin = float.MaxValue, hMax = float.MinValue;

                            while (true)
                            {
                                sLine = reader.ReadLine();

                                if ((sLine == null) || (sLine == "")) break;

                                vals = sLine.Split(strSparrator);
                                if (vals.Length >= value_num)
                                {
                                    float x;
                                    float y;
                                    float h;

                                    try
                                    {
                                        // 4-column format?
                                        // in case of 4-column format, ignore the first column
                                        if (value_num != 4)
                                        {
                                            if (!float.TryParse(vals[0], NumberStyles.Float | NumberStyles.AllowThousands, format, out x))
                                            {
                                                continue;
                                            }
                                            if (!float.TryParse(vals[1], NumberStyles.Float | NumberStyles.AllowThousands, format, out y))
                                            {
                                                continue;
                                            }
                                            if (!float.TryParse(vals[2], NumberStyles.Float | NumberStyles.AllowThousands, format, out h))
                                            {
                                                h = float.NaN;
                                            }
                                        }
                                        else
                                        {
                                            if (!float.TryParse(vals[1], NumberStyles.Float | NumberStyles.AllowThousands, format, out x))
                                            {
                                                continue;
                                            }
                                            if (!float.TryParse(vals[2], NumberStyles.Float | NumberStyles.AllowThousands, format, out y))
                                            {
                                                continue;
                                            }
                                            if (!float.TryParse(vals[3], NumberStyles.Float | NumberStyles.AllowThousands, format, out h))
                                            {
                                                h = float.NaN;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        if (null != MiraTo.D3Viewer.Core.Logging.D3ViewerLogger.Logger)
                                        {
                                            MiraTo.D3Viewer.Core.Logging.D3ViewerLogger.Logger.WriteExceptionInfo(ex);
                                        }
                                        continue;
                                    }

                                    xMin = Math.Min(xMin, x);
                                    xMax = Math.Max(xMax, x);
                                    yMin = Math.Min(yMin, y);
                                    yMax = Math.Max(yMax, y);

                                    // is this a bad point?
                                    if (!float.IsNaN(h))
                                    {
                                        hMin = Math.Min(hMin, h);
                                        hMax = Math.Max(hMax, h);

                                        // 座標と高さを登録
                                        MiraTo.D2Model.Roi.Point3D item = new MiraTo.D2Model.Roi.Point3D(x, y, h);
                                        points.Add(item);
                                    }
                                    else
                                    {
                                        // bad height
                                        MiraTo.D2Model.Roi.Point3D item = new MiraTo.D2Model.Roi.Point3D(x, y, double.NaN);
                                        points.Add(item);

                                        *hasEmpty = true;
                                    }
                                }
                            }
                            *outXMin = xMin;
                            *outXMax = xMax;
                            *outYMin = yMin;
                            *outYMax = yMax;
                            *outHMin = hMin;
                            *outHMax = hMax;
                            return;
                        }
                    }
                }
                ++dataStart;
            }
        }

#endregion

#endregion
    }
}
