/*
 * Writes the contents of a ListView, or any jagged string array, to a comma-separated file. The
 * ListView overload copies header texts and item sub-item texts into a string[][] whose row 0
 * holds the headers, then hands it to the array overload. The array overload replaces the file,
 * uses the encoding CsvHelper supplies, and writes a title line of "3D Measuring Data" and the
 * data file name before the rows.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using MiraTo.M3DApp.Common.Csv;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果リストをCSVファイルに出力するクラスです。
    /// </summary>
    public class MeasurementResultListCsvWriter
    {
        /// <summary>
        /// CSVファイルに出力します。
        /// </summary>
        /// <param name="csvFileName">出力先のCSVファイル名</param>
        /// <param name="dataFileName">出力元のファイル名</param>
        /// <param name="listView">測定結果リスト</param>
        /// <param name="columnText">列ヘッダに対応する出力文字列</param>
        public void Output(string csvFileName, string dataFileName, ListView listView, Dictionary<ColumnHeader, string> columnText)
        {
            // One extra row for the headers; rows can differ in length, since each item
            // contributes its own sub-item count.
            var cells = new string[listView.Items.Count + 1][];
            var headers = new string[listView.Columns.Count];

            cells[0] = headers;

            // ヘッダの内容を取得
            for (int i = 0; i < listView.Columns.Count; i++)
            {
                var header = listView.Columns[i];

                string text;
                // columnText may be null or lack a column, and the header's own text is used then.
                if (columnText != null && columnText.ContainsKey(header))
                {
                    text = columnText[header];
                }
                else
                {
                    text = header.Text;
                }

                headers[i] = text;
            }

            // リスト内アイテムの内容を取得
            for (int i = 0; i < listView.Items.Count; i++)
            {
                var item = listView.Items[i];
                var content = new string[item.SubItems.Count];
                cells[i + 1] = content;

                for (int j = 0; j < item.SubItems.Count; j++)
                {
                    content[j] = item.SubItems[j].Text;
                }
            }

            this.Output(csvFileName, dataFileName, cells);
        }

        /// <summary>
        /// CSVファイルに出力します。
        /// </summary>
        /// <param name="csvFileName">出力先のCSVファイル名</param>
        /// <param name="dataFileName">出力元のファイル名</param>
        /// <param name="cells">測定結果の内容</param>
        public void Output(string csvFileName, string dataFileName, string[][] cells)
        {
            var csvHelper = new CsvHelper();
            var encoding = csvHelper.GetEncoding();

            // append is false, so an existing file is replaced.
            using (var sw = new StreamWriter(csvFileName, false, encoding))
            {
                var data = String.Format("{0}{1}{2}", "3D Measuring Data", CSV_SEPARATOR, dataFileName);
                sw.WriteLine(data);

                foreach (var item in cells)
                {
                    // Cells are joined with commas as they are, and each row, header row first,
                    // becomes one line.
                    var content = String.Join(CSV_SEPARATOR, item);
                    sw.WriteLine(content);
                }
            }
        }

        private const string CSV_SEPARATOR = ",";
    }
}
