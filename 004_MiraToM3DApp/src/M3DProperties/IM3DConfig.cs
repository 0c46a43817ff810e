/*
 * Read-only application configuration: 2D and 3D view configs, image and texture sizes, version,
 * title and icon, measurement modes, sub-configs for profile, Excel report and file loading, and
 * viewer operation settings.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Transfer;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.M3DProperties
{
    public interface IM3DConfig
    {
        D3ViewConfig D3ViewConfig { get; }
        D2ViewConfig D2ViewConfig { get; }

        /// <summary>
        /// Matches in type the d2ImageSize and d3TextureImageSize parameters of the file-load
        /// parameter factory and of ID3DataTransferPaket.LoadData.
        /// </summary>
        Size D2ImageSize { get; }
        int D3TextureImageSize { get; }
        bool LockDocumentDefaultUnit { get; }

        ApplicationVersionInfo ApplicationVersionInfo { get; }

        string ApplicationTitle { get; }
        Icon ApplicationIcon { get; }

        bool DataTransferOnly { get; }

        D3MeasurementMode[] MeasurementMode { get; }

        IProfileConfig ProfileConfig { get; }

        IExcelReportConfig ExcelReportConfig { get; }

        string ManualFileName { get; }

        ITransferApplicationFiles TransferApplicationFiles { get; }

        bool OutputDataEnable { get; }

        /// <summary>
        /// The 3D and 2D viewer operation settings share the type
        /// V2D3ViewerControlOperationSetting.
        /// </summary>
        V2D3ViewerControlOperationSetting D3ViewerControlOperationSetting { get; }
        V2D3ViewerControlOperationSetting D2ViewerControlOperationSetting { get; }

        IFileLoadSetting FileLoadSetting { get; }
    }
}
