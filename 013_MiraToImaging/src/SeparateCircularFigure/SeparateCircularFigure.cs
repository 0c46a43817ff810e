/*
 * Runs a native circular-figure separation as a chain of stages on one target image: edge mask,
 * center mask, optimization of the traced outline, then polygon approximation. Each later stage
 * first asks the IsNeedTo* checks whether an earlier stage is missing or was run with different
 * parameters, and reruns it, so a caller may start directly at any stage. Setting TargetImage is
 * needed before any stage, because the stages fill and read the two mask images it creates. The
 * native handle is created on the first center extraction and used by the later stages and by
 * DrawCircularFigure. Execute is a separate one-shot path that touches none of this cached state.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;
using MiraTo.Imaging.Filter;
using MiraTo.Imaging;

namespace MiraTo.Imaging.SeparateCircularFigure
{
    /// <summary>
    /// 円形を扱う機能を提供します。
    /// </summary>
    public class SeparateCircularFigure : IDisposable
    {
        /// <summary>
        /// Value of Status while a stage runs; each public stage sets its own value before the
        /// native call and sets None again once it returns.
        /// </summary>
        public enum Statuses
        {
            None,
            ExtractingEdge,
            ExtractingCenter,
            Optimizing,
            Approximating,
            Executing,
        }

        #region private dll functions

        /// <summary>
        /// Creates the native state that center extraction stores in handle and that optimize,
        /// approximate and draw then take as their first argument.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern IntPtr VsiGetSeparateCircularFigureHandle();

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void VsiReleaseSeparateCircularFigureHandle(IntPtr handle);

        /// <summary>
        /// Takes no handle and no progress block, so it can run before any handle exists and cannot
        /// be cancelled through the listener.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern void VsiExtractEdgeOfCircularFigure(IntPtr pSrcImage, IntPtr pDestImage, VsRect* roi, ref SeparateCircularFigureParameter.VsiSeparateCircularFigureParameter pParameter);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern void VsiExtractCenterOfCircularFigure(IntPtr handle, IntPtr pSrcImage, IntPtr pDestImage, VsRect* roi, ref SeparateCircularFigureParameter.VsiSeparateCircularFigureParameter pParameter, VsiProgress* pProgress);

        /// <summary>
        /// A false return leaves bPreviewOptimize and optimizeParameter unchanged, so the next
        /// request tries optimization again.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern bool VsiOptimizeCircularFigure(IntPtr handle, IntPtr pSrcImage, IntPtr pEdgeImage, VsRect* roi, ref SeparateCircularFigureParameter.VsiSeparateCircularFigureParameter pParameter, VsiProgress* pProgress);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern bool VsiApproximateToPolygonCircularFigure(IntPtr handle, IntPtr pSrcImage, VsRect* roi, ref SeparateCircularFigureParameter.VsiSeparateCircularFigureParameter pParameter, VsiProgress* pProgress);

        /// <summary>
        /// The int it returns is passed straight back to the caller of DrawCircularFigure.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int VsiDrawCircularFigure(IntPtr handle, IntPtr pImage);

        /// <summary>
        /// One-shot variant: no handle is involved, and the results are written by ref into the
        /// caller's result struct.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private unsafe static extern bool VsiSeparateCircularFigure(IntPtr pSrcImage, IntPtr pDestImage, VsRect* roi, ref SeparateCircularFigureParameter.VsiSeparateCircularFigureParameter pParameter, ref VsiSeparateCircularFigureResult pResults, VsiProgress* pProgress);

        #endregion

        /// <summary>
        /// Nothing is set up here; TargetImage must be assigned before any stage method is called.
        /// </summary>
        public SeparateCircularFigure()
        {
        }

        public void Dispose()
        {
            // The handle may still be zero if no center extraction ran; it is passed to the
            // release call anyway, then reset so a second Dispose does not release it again.
            VsiReleaseSeparateCircularFigureHandle(handle);
            handle = IntPtr.Zero;
            // The masks stay null when TargetImage was never set, hence the checks.
            if (edgeImage != null)
            {
                edgeImage.Dispose();
            }
            edgeImage = null;
            if (centerImage != null)
            {
                centerImage.Dispose();
            }
            centerImage = null;
            // Releases the native result memory and zeroes the result struct.
            results.Dispose();
        }

        /// <summary>
        /// Zero until the first center extraction creates the native handle; it is then reused by
        /// every later stage until Dispose.
        /// </summary>
        private IntPtr handle = IntPtr.Zero;

        /// <summary>
        /// Copies of the parameters used by the last run of each stage; the IsNeedTo* checks
        /// compare new parameters against them, but only while the matching bPreview* flag is true.
        /// </summary>
        SeparateCircularFigureParameter edgePreviewParameter = new SeparateCircularFigureParameter();
        SeparateCircularFigureParameter centerPreviewParameter = new SeparateCircularFigureParameter();
        SeparateCircularFigureParameter optimizeParameter = new SeparateCircularFigureParameter();
        SeparateCircularFigureParameter approximatesParameter = new SeparateCircularFigureParameter();

        /// <summary>
        /// Kept in fields so the delegates stay reachable while native code may still call the
        /// function pointers made from them; GetProgress replaces both on every call.
        /// </summary>
        private VsiProgressProc progressProcDelegate;
        private VsiProgressIsCancel progressIsCancelDelegate;

        /// <summary>
        /// Optional listener; when it is null, progress is not shown and cancellation is never
        /// requested.
        /// </summary>
        private IProgressListener progressListener;
        public IProgressListener ProgressListener
        {
            set { this.progressListener = value; }
        }

        private IVsiImage targetImage;
        public IVsiImage TargetImage
        {
            // Reads Width and Height, so the value must not be null. The old masks are disposed
            // and new ones of the image's size are created, and all cached flags and results are
            // cleared, so the next stage request reruns every earlier stage.
            set
            {
                this.targetImage = value;
                int width = this.targetImage.Width;
                int height = this.targetImage.Height;

                if (edgeImage != null)
                {
                    edgeImage.Dispose();
                }
                edgeImage = new MaskImage(width, height, System.Drawing.Color.Green);
                this.bPreviewEdge = false;

                if (centerImage != null)
                {
                    centerImage.Dispose();
                }
                centerImage = new MaskImage(width, height, System.Drawing.Color.Red);
                this.bPreviewCenter = false;

                // Releases the native result memory left from the previous image.
                this.results.RemoveAll();
                this.bPreviewOptimize = false;
            }
        }

        private MaskImage edgeImage;
        /// <summary>
        /// 外周のマスク画像を取得します。
        /// </summary>
        public MaskImage EdgeImage { get { return edgeImage; } }

        /// <summary>
        /// True once an edge mask exists for the current image; set false again when the image
        /// changes.
        /// </summary>
        private bool bPreviewEdge;

        private MaskImage centerImage; // 中心のマスク画像
        /// <summary>
        /// 中心のマスク画像を取得します。
        /// </summary>
        public MaskImage CenterImage { get { return centerImage; } }

        /// <summary>
        /// True once a center mask exists; cleared by a new edge extraction or a new image.
        /// </summary>
        private bool bPreviewCenter;
        /// <summary>
        /// True after a successful optimization; cleared by any earlier stage rerunning or by a new
        /// image.
        /// </summary>
        private bool bPreviewOptimize;

        /// <summary>
        /// Owned by this instance: cleared on image change and before each optimization, and
        /// released in Dispose. Execute writes into a result object supplied by the caller instead.
        /// </summary>
        private SeparateCircularFigureResult results = new SeparateCircularFigureResult();
        /// <summary>
        /// 円形を抽出した結果を取得します。
        /// </summary>
        public SeparateCircularFigureResult Result { get { return results; } }

        private Statuses status = Statuses.None;
        /// <summary>
        /// 状態を取得します。
        /// </summary>
        public Statuses Status { get { return status; } }

        /// <summary>
        /// 円形を抽出するときに使用する外周のマスク画像を生成します。
        /// </summary>
        /// <param name="roi">処理を行う範囲</param>
        /// <param name="parameter">円形を抽出するときに必要なパラメータ</param>
        public unsafe void ExtractEdgeOfCircularFigure(IRoi roi, SeparateCircularFigureParameter parameter)
        {
            // The mask is reset to 0 before each extraction, so it holds only this run's output.
            edgeImage.Fill(null, 0);
            status = Statuses.ExtractingEdge;

            IntPtr srcImageData = IntPtr.Zero;
            IntPtr dstImageData = IntPtr.Zero;
            FilterUtil.GetImageDatas(targetImage, edgeImage, ref srcImageData, ref dstImageData);

            // rect lives for the whole method, so its address stays valid through the native call;
            // without an ROI the pointer stays null. The ROI is reduced to its outer rectangle
            // within the image's width and height.
            VsRect* roiRect = null;
            VsRect rect = new VsRect();
            if (roi != null)
            {
                rect = roi.GetOuterRectangle(targetImage.Width, targetImage.Height).VsRect;
                roiRect = &rect;
            }

            VsiExtractEdgeOfCircularFigure(srcImageData, dstImageData, roiRect, ref parameter.parameter);

            // A new edge mask makes the cached center and optimize stages stale, so their flags
            // are cleared and the next request reruns them.
            bPreviewEdge = true;
            bPreviewCenter = false;
            bPreviewOptimize = false;
            // A copy of the parameter values is stored, so changing the caller's object later does
            // not change what the cache compares against.
            this.edgePreviewParameter = new SeparateCircularFigureParameter();
            this.edgePreviewParameter.parameter = parameter.parameter;

            status = Statuses.None;
        }

        /// <summary>
        /// 円形を抽出するときに使用する中心のマスク画像を生成します。
        /// </summary>
        /// <param name="roi">処理を行う範囲</param>
        /// <param name="parameter">円形を抽出するときに必要なパラメータ</param>
        public unsafe void ExtractCenterOfCircleFigure(IRoi roi, SeparateCircularFigureParameter parameter)
        {
            // Reruns the edge stage if it never ran for this image or an edge parameter changed.
            // For example, a SobelThreshold of 120 against a stored 100 makes
            // IsEqualsExtractEdgeParameter return false, so the edges are extracted again first.
            if (IsNeedToExtractEdge(parameter))
            {
                ExtractEdgeOfCircularFigure(roi, parameter);
            }

            centerImage.Fill(null, 0);

            IntPtr srcImageData = IntPtr.Zero;
            IntPtr dstImageData = IntPtr.Zero;
            FilterUtil.GetImageDatas(targetImage, centerImage, ref srcImageData, ref dstImageData);
            VsiProgress progress;
            this.GetProgress(out progress);

            VsRect* roiRect = null;
            VsRect rect = new VsRect();
            if (roi != null)
            {
                rect = roi.GetOuterRectangle(targetImage.Width, targetImage.Height).VsRect;
                roiRect = &rect;
            }

            // Created only once, then reused across calls until Dispose.
            if (handle == IntPtr.Zero)
            {
                handle = VsiGetSeparateCircularFigureHandle();
            }

            status = Statuses.ExtractingCenter;
            VsiExtractCenterOfCircularFigure(handle, srcImageData, dstImageData, roiRect, ref parameter.parameter, &progress);

            // Only the optimize flag is cleared; the edge mask stays valid because it does not
            // depend on center extraction.
            bPreviewCenter = true;
            bPreviewOptimize = false;
            this.centerPreviewParameter = new SeparateCircularFigureParameter();
            this.centerPreviewParameter.parameter = parameter.parameter;

            status = Statuses.None;
            // A final 0 is sent to the listener after the stage finishes; progress.Args is always
            // IntPtr.Zero from GetProgress.
            this.VsiProgressProc(0, progress.Args);
        }

        /// <summary>
        /// 外周100%の軌跡を生成し最適化を行います。
        /// </summary>
        /// <param name="roi">処理を行う範囲</param>
        /// <param name="parameter">円形を抽出するときに必要なパラメータ</param>
        /// <returns>最適化に成功した場合は true</returns>
        public unsafe bool OptimizeCircularFigure(IRoi roi, SeparateCircularFigureParameter parameter)
        {
            // The checks run in order. If the edge stage reruns, it clears bPreviewCenter, so
            // IsNeedToExtractCenter then returns true and the center stage reruns as well.
            if (IsNeedToExtractEdge(parameter))
            {
                ExtractEdgeOfCircularFigure(roi, parameter);
            }

            if (IsNeedToExtractCenter(parameter))
            {
                ExtractCenterOfCircleFigure(roi, parameter);
            }

            IntPtr srcImageData = IntPtr.Zero;
            // Only the source image and the edge mask are passed, together with the handle that
            // center extraction created.
            FilterUtil.GetImageData(targetImage, ref srcImageData);
            IntPtr edgeImageData = IntPtr.Zero;
            FilterUtil.GetImageData(this.edgeImage, ref edgeImageData);

            VsiProgress progress;
            this.GetProgress(out progress);

            // As in the other stages, no ROI means a null pointer is passed.
            VsRect* roiRect = null;
            if (roi != null)
            {
                VsRect rect = roi.GetOuterRectangle(targetImage.Width, targetImage.Height).VsRect;
                roiRect = &rect;
            }

            // Earlier results are released before optimization, whether or not it then succeeds.
            results.RemoveAll();

            status = Statuses.Optimizing;
            bool ret = VsiOptimizeCircularFigure(handle, srcImageData, edgeImageData, roiRect, ref parameter.parameter, &progress);
            // On success the parameters are snapshotted, and the edge mask is regenerated into
            // edgeImage from the same source, ROI and parameters.
            if (ret)
            {
                bPreviewOptimize = true;
                this.optimizeParameter = new SeparateCircularFigureParameter();
                this.optimizeParameter.parameter = parameter.parameter;

                VsiExtractEdgeOfCircularFigure(srcImageData, edgeImageData, roiRect, ref parameter.parameter);
            }

            status = Statuses.None;
            this.VsiProgressProc(0, progress.Args);
            return ret;
        }

        /// <summary>
        /// 最適化済みの軌跡を折れ線(多角形)として生成します。
        /// </summary>
        /// <param name="roi">処理を行う範囲</param>
        /// <param name="parameter">円形を抽出するときに必要なパラメータ</param>
        /// <returns>折れ線(多角形)の生成に成功した場合は true</returns>
        public unsafe bool ApproximateToPolygonCircularFigure(IRoi roi, SeparateCircularFigureParameter parameter)
        {
            // Brings the edge, center and optimize stages up to date in that order; each one
            // reruns only when its flag is false or its parameters differ.
            if (IsNeedToExtractEdge(parameter))
            {
                ExtractEdgeOfCircularFigure(roi, parameter);
            }

            if (IsNeedToExtractCenter(parameter))
            {
                ExtractCenterOfCircleFigure(roi, parameter);
            }

            if (IsNeedToOptimizeCircularFigure(parameter))
            {
                // If optimization has to run and fails, no approximation is attempted and false is
                // returned.
                if (!OptimizeCircularFigure(roi, parameter))
                {
                    return false;
                }
            }

            IntPtr srcImageData = IntPtr.Zero;
            FilterUtil.GetImageData(targetImage, ref srcImageData);

            VsiProgress progress;
            this.GetProgress(out progress);

            VsRect* roiRect = null;
            if (roi != null)
            {
                VsRect rect = roi.GetOuterRectangle(targetImage.Width, targetImage.Height).VsRect;
                roiRect = &rect;
            }

            status = Statuses.Approximating;
            bool ret = VsiApproximateToPolygonCircularFigure(handle, srcImageData, roiRect, ref parameter.parameter, &progress);
            if (ret)
            {
                // Stores the caller's object itself, not a copy as the other stages do.
                this.approximatesParameter = parameter;
            }

            status = Statuses.None;
            this.VsiProgressProc(0, progress.Args);
            return ret;
        }

        /// <summary>
        /// マーキングするための情報を作成します。
        /// </summary>
        /// <param name="image">画像データ</param>
        /// <returns>画像データから作られた情報へのハンドル</returns>
        public int DrawCircularFigure(IVsiImage image)
        {
            // Uses the handle from center extraction; the image argument can be any image, not
            // only the target image.
            IntPtr imageData = IntPtr.Zero;
            FilterUtil.GetImageData(image, ref imageData);
            return VsiDrawCircularFigure(handle, imageData);
        }

        /// <summary>
        /// 円形を抽出します。
        /// </summary>
        /// <param name="srcImage">位置決めの対象となる画像データ</param>
        /// <param name="destImage">抽出結果に依存した画像データ</param>
        /// <param name="roi">処理を行う範囲</param>
        /// <param name="parameter">円形を抽出するときに必要なパラメータ</param>
        /// <param name="results">抽出された円形の位置情報</param>
        /// <returns>抽出に成功した場合は true</returns>
        public unsafe bool Execute(IVsiImage srcImage, IVsiImage destImage, IRoi roi, SeparateCircularFigureParameter parameter, SeparateCircularFigureResult results)
        {
            // Independent of the staged cache: it uses the given images, reduces the ROI to the
            // source image's size, and writes into the given results. The masks, flags and handle
            // are left untouched.
            status = Statuses.Executing;
            IntPtr srcImageData = IntPtr.Zero;
            IntPtr dstImageData = IntPtr.Zero;

            FilterUtil.GetImageDatas(srcImage, destImage, ref srcImageData, ref dstImageData);

            VsiProgress progress;
            this.GetProgress(out progress);

            VsRect* roiRect = null;
            if (roi != null)
            {
                VsRect rect = roi.GetOuterRectangle(srcImage.Width, srcImage.Height).VsRect;
                roiRect = &rect;
            }

            bool ret = VsiSeparateCircularFigure(srcImageData, dstImageData, roiRect, ref parameter.parameter, ref results.result, &progress);
            this.VsiProgressProc(0, progress.Args);

            status = Statuses.None;
            return ret;
        }

        /// <summary>
        /// Builds fresh delegates for every native call and stores them in fields so they are not
        /// collected. Args is always zero, so the callbacks get no context.
        /// </summary>
        private void GetProgress(out VsiProgress progress)
        {
            progressProcDelegate = new VsiProgressProc(VsiProgressProc);
            progressIsCancelDelegate = new VsiProgressIsCancel(VsiProgressIsCancel);
            progress.Proc = Marshal.GetFunctionPointerForDelegate(progressProcDelegate);
            progress.IsCancel = Marshal.GetFunctionPointerForDelegate(progressIsCancelDelegate);
            progress.Args = IntPtr.Zero;
        }

        /// <summary>
        /// Called by native code during a stage and directly with 0 after each stage ends.
        /// </summary>
        private void VsiProgressProc(int persent, IntPtr args)
        {
            if (progressListener != null)
            {
                progressListener.UpdateProgress(persent);
            }
        }

        /// <summary>
        /// With no listener, cancellation is never requested.
        /// </summary>
        private bool VsiProgressIsCancel(IntPtr args)
        {
            if (progressListener == null)
            {
                return false;
            }
            return progressListener.IsProgressCancel();
        }

        /// <summary>
        /// Rerun rule: true if no edge mask exists for the current image, or if any of
        /// TargetBrightness, Outline, SobelFilterSize or SobelThreshold differs from the snapshot.
        /// </summary>
        private bool IsNeedToExtractEdge(SeparateCircularFigureParameter param)
        {
            if (!bPreviewEdge)
            {
                return true;
            }

            if (!edgePreviewParameter.IsEqualsExtractEdgeParameter(param))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True if no center mask exists, or if either Radius bound or Center differs from the
        /// snapshot.
        /// </summary>
        private bool IsNeedToExtractCenter(SeparateCircularFigureParameter param)
        {
            if (!bPreviewCenter)
            {
                return true;
            }

            if (!centerPreviewParameter.IsEqualsExtractCenterParameter(param))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True if no successful optimization is cached, or if Circle, Level or Area differs from
        /// the snapshot.
        /// </summary>
        private bool IsNeedToOptimizeCircularFigure(SeparateCircularFigureParameter param)
        {
            if (!bPreviewOptimize)
            {
                return true;
            }

            if (!optimizeParameter.IsEqualsOptimizeCircularFigure(param))
            {
                return true;
            }

            return false;
        }
    }
}
