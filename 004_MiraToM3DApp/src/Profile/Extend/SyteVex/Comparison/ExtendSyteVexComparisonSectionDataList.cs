/*
 * Keeps the stored cross-section reference data in memory, keyed by name, in step with the files
 * handled by the persister. The constructor loads everything through Reload. Add and RemoveAt
 * update both the ordered name list and the dictionary, then write or delete the file. The indexer
 * reads by position in nameList, so the order follows load order and then insertion order.
 * CurrentData only holds the entry that the comparison tool is using.
 */
using System.Collections.Generic;
using MiraTo.M3DApp.Profile.Extend.Component;
using MiraTo.M3DApp.Profile.Extend.Depth;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison
{
    /// <summary>
    /// 外拡的トレーナー検査器の横断面データの一覧クラスです。
    /// </summary>
    class ExtendSyteVexComparisonSectionDataList
    {
        private ExtendSyteVexComparisonSectionData currentData = default(ExtendSyteVexComparisonSectionData);
        /// <summary>
        /// Names in display order, with one entry per dictionary key, so that Count and the indexer
        /// agree.
        /// </summary>
        private List<string> nameList = new List<string>();
        private Dictionary<string, ExtendSyteVexComparisonSectionData> datas = new Dictionary<string, ExtendSyteVexComparisonSectionData>();
        private ExtendSyteVexComparisonSectionDataPersister persister;

        /// <summary>
        /// ExtendSyteVexComparisonSectionDataListクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="persister">横断面データのデータファイルの保存・読込を行うクラスのインスタンス</param>
        public ExtendSyteVexComparisonSectionDataList(ExtendSyteVexComparisonSectionDataPersister persister)
        {
            this.persister = persister;
            this.Reload();
        }

        /// <summary>
        /// 横断面データの個数を取得します。
        /// </summary>
        public int Count
        {
            get
            {
                return this.datas.Count;
            }
        }

        /// <summary>
        /// 指定したインデックスの横断面データを取得します。
        /// </summary>
        public ExtendSyteVexComparisonSectionData this[int i]
        {
            get
            {
                // i must be in the range 0 to Count - 1; an index outside it throws from the list.
                return datas[nameList[i]];
            }
        }

        /// <summary>
        /// 現在使用されているカムの横断面のデータを取得・設定します。
        /// </summary>
        public ExtendSyteVexComparisonSectionData CurrentData
        {
            get
            {
                return currentData;
            }
            set
            {
                currentData = value;
            }
        }

        /// <summary>
        /// データの一覧を再読込します。
        /// </summary>
        public void Reload()
        {
            datas.Clear();
            nameList.Clear();
            foreach(var data in this.persister.LoadAll())
            {
                // A repeated name across files overwrites the earlier entry here, and nameList
                // keeps a single copy of the name.
                if (!datas.ContainsKey(data.Name))
                {
                    nameList.Add(data.Name);
                }
                datas[data.Name] = data;
            }

            
        }

        /// <summary>
        /// 指定した名称のデータが登録されているかどうかを取得します。
        /// </summary>
        public bool ContainsName(string name)
        {
            return datas.ContainsKey(name);
        }

        /// <summary>
        /// 指定した名称のデータを取得します。
        /// </summary>
        public ExtendSyteVexComparisonSectionData GetData(string name)
        {
            // A name that is not registered throws KeyNotFoundException from the dictionary.
            return datas[name];
        }

        /// <summary>
        /// 指定した名称のデータを削除します。
        /// </summary>
        public void RemoveAt(string name)
        {
            // The lookup comes first, so an unknown name throws before either collection or the
            // file is touched.
            var data = this.GetData(name);
            nameList.Remove(name);
            datas.Remove(name);
            this.persister.Delete(data);
        }

        /// <summary>
        /// 横断面データを追加します。
        /// </summary>
        /// <param name="data">横断面データ</param>
        public void Add(ExtendSyteVexComparisonSectionData data)
        {
            if (nameList.IndexOf(data.Name) < 0)
            {
                nameList.Add(data.Name);
            }
            // The data is saved before it is stored, because Save fills in FileName for new data;
            // the stored object then already carries its path.
            this.persister.Save(data);
            datas[data.Name] = data;
        }
    }
}
