using System;
using System.Collections.Generic;
using System.Xml;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルの計測結果です。元のプロファイルに依存し、.dpr ファイルに XML で保存されます。
    /// </summary>
    public interface IExtendProfileResult : IMeasurementResult
    {
        /// <summary>
        /// 計測元のプロファイル。
        /// </summary>
        ProfileResult SourceProfile { get; }

        /// <summary>
        /// 計測結果の名前。
        /// </summary>
        string Name { get; }

        /// <summary>
        /// ポインタが位置するかどうか。
        /// </summary>
        bool Pointed { get; set; }

        /// <summary>
        /// 保存後に編集されたかどうか。
        /// </summary>
        bool IsEdited { get; }

        /// <summary>
        /// XML に保存する結果かどうか。
        /// </summary>
        bool IsXmlSerializable { get; }

        /// <summary>
        /// 指定した結果に依存しているかどうか（依存先が削除されるとこの結果も削除されます）。
        /// </summary>
        bool IsDepended(IExtendProfileResult _result);

        /// <summary>
        /// 保存用の XML 要素を作成する。他の結果への参照は <paramref name="_resultIDTable"/> の ID で書きます。
        /// </summary>
        XmlElement CreateXmlElement(XmlDocument _xmlDocument, Dictionary<IExtendProfileResult, Guid> _resultIDTable);

        /// <summary>
        /// 編集フラグを解除する。
        /// </summary>
        void ResetEditFlag();
    }
}
