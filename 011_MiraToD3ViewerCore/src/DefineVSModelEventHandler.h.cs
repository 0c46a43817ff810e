/*
 * Lists the model-data changes that can be reported: comment, per-pixel real size, XY and
 * pseudo-color calibration and their units, offset, maximum, texture and brightness images, height
 * data, height update and mask data. Values are implicit, counting from 0 in listed order.
 */
namespace MiraTo.D3Viewer.Core
{
    /// <summary>ビューアーモデル変更データ</summary>
    public enum D3ViewerModelChangedData
    {
        /// <summary>コメント追加</summary>
        Comment,
        /// <summary>shrinkを行う時</summary>
        RealSizePerPixX,
        /// <summary>まだ未使用</summary>
        RealSizePerPixY,
        /// <summary>カリブレーションがきまた時</summary>
        Calibration,
        /// <summary>カリブレーション単位変更時</summary>
        CalibrationUnit,
        /// <summary>擬似カラーのカリブレーション変更時</summary>
        GCalibration,
        /// <summary>擬似カラーのカリブレーション単位変更時</summary>
        GCalibrationUnit,
        /// <summary>オフセットが変更になった時</summary>
        Offset,
        /// <summary>最高位値がきまった時</summary>
        ExistMax,
        /// <summary>テクスチャ変更時</summary>
        DibTexture,
        /// <summary>反射光画像変更時</summary>
        DibBrightness,
        /// <summary>高さデータ変更時</summary>
        HeightData,
        /// <summary>高さ更新時</summary>
        Update,
        /// <summary>マスクデータ変更時</summary>
        MaskData
    }

    /// <summary>
    /// Uses the same (sender, e) handler shape as the application delegate, for model-data changes.
    /// </summary>
    public delegate void D3ViewerModelDataChangedEventHandler(object sender, D3ViewerModelDataChangedEventArgs e);
}
