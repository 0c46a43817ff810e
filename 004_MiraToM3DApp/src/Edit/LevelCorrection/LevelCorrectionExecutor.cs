/*
 * Flattens the model's height image with one of two engines chosen at construction.
 * FlattenBackgroundXyz, used when correctionXyz is true, uses the xy and z calibrations, also
 * corrects texture and brightness images, and returns a new height calibration. FlattenBackground,
 * used otherwise, corrects only the height image. Each constructor builds exactly one engine,
 * either without points or from three picked points and a peek size. Callers check IsExecutable
 * before calling Execute, which writes the corrected data back into the model.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.D3Measurement;
using System.Drawing;
using System.Collections.Generic;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
  internal class LevelCorrectionExecutor
  {
    private readonly D3ViewerData d3ViewerData;
    private FlattenBackgroundXyz flattenBackgroundXyz;
    private FlattenBackground flattenBackground;

    public LevelCorrectionExecutor(D3ViewerData d3ViewerData, Calibration xyCalib, Calibration zCalib, bool correctionXyz)
    {
      this.d3ViewerData = d3ViewerData;

      if (correctionXyz)
      {
        this.flattenBackgroundXyz =
          new FlattenBackgroundXyz(this.d3ViewerData.ModelData.HeightData.DibHeight, xyCalib, zCalib);
      }
      else
      {
        this.flattenBackground = new FlattenBackground(this.d3ViewerData.ModelData.HeightData.DibHeight);
      }
    }

    public LevelCorrectionExecutor(
      D3ViewerData d3ViewerData, Calibration xyCalib, Calibration zCalib,
      int peekSize, Point pt1, Point pt2, Point pt3, bool correctionXyz)
    {
      this.d3ViewerData = d3ViewerData;

      if (correctionXyz)
      {
        this.flattenBackgroundXyz = new FlattenBackgroundXyz(
          this.d3ViewerData.ModelData.HeightData.DibHeight, xyCalib, zCalib, peekSize, pt1, pt2, pt3);
      }
      else
      {
        this.flattenBackground = new FlattenBackground(this.d3ViewerData.ModelData.HeightData.DibHeight, peekSize, pt1, pt2, pt3);
      }
    }

    /// <summary>
    /// Delegates to the engine built by the constructor; exactly one of the two fields is set.
    /// </summary>
    public bool IsExecutable()
    {
      if (this.flattenBackgroundXyz != null)
      {
        return this.flattenBackgroundXyz.IsAbleFlatten();
      }
      else
      {
        return this.flattenBackground.IsAbleFlatten();
      }
    }

    public void Execute(out int baseHeight, out Calibration newGCalibration)
    {
      if (this.flattenBackgroundXyz != null)
      {
        // Stays null when the model has neither a texture nor a brightness image.
        Dib[] targetDibArray = null;
        List<Dib> targetDibs = new List<Dib>();
        if (this.d3ViewerData.ModelData.DibTexture != null)
        {
          targetDibs.Add(this.d3ViewerData.ModelData.DibTexture);
        }

        Dib brightnessDib = null;
        if (this.d3ViewerData.ModelData.DibBrightness != null)
        {
          // Brightness is corrected as a color copy and written back after the correction.
          brightnessDib = this.d3ViewerData.ModelData.DibBrightness.GetColorImage();
          targetDibs.Add(brightnessDib);
        }
        if (targetDibs.Count > 0)
        {
          targetDibArray = targetDibs.ToArray();
        }

        MaskData tmpMask = null;
        try
        {
          if (this.d3ViewerData.ModelData.MaskData == null)
          {
            // With no model mask, a temporary all-true mask of image size is used for the
            // correction.
            tmpMask = new MaskData(this.d3ViewerData.ModelData.ImageWidth, this.d3ViewerData.ModelData.ImageHeight, true);
          }
          // The same target array is passed for both image-array parameters.
          this.flattenBackgroundXyz.Correct(
            this.d3ViewerData.ModelData.HeightData.DibHeight,
            this.d3ViewerData.ModelData.MaskData != null ?
              this.d3ViewerData.ModelData.MaskData : tmpMask,
            targetDibArray, targetDibArray, out baseHeight, out newGCalibration);

          if (this.d3ViewerData.ModelData.MaskData == null)
          {
            this.d3ViewerData.ModelData.MaskData = tmpMask;
            // The model adopts the temporary mask, so it is nulled to keep finally from disposing
            // it; if Correct throws, finally disposes it instead.
            tmpMask = null;
          }

          if (brightnessDib != null)
          {
            if (this.d3ViewerData.ModelData.DibBrightness is BrightnessDib)
            {
              Dib newDib = null;
              try
              {
                // 明度（輝度画像）はGRAY8なので書き戻す際にはColorImageからGRAY8へ変換
                newDib = brightnessDib.ToGRAY8();
                // Disposed and nulled here so finally does not dispose it a second time.
                brightnessDib.Dispose();
                brightnessDib = null;
                (this.d3ViewerData.ModelData.DibBrightness as BrightnessDib).Data.CopyDibBits(newDib.DibBits);
              }
              finally
              {
                if (newDib != null)
                {
                  newDib.Dispose();
                }
              }
            }
            else if (this.d3ViewerData.ModelData.DibBrightness is BinFormatBrightnessData)
            {
              BinFormatBrightnessData brightnessData = this.d3ViewerData.ModelData.DibBrightness as BinFormatBrightnessData;
              brightnessData.CopyFromColorImage(brightnessDib);
              brightnessData.UpdateData();
            }
          }
        }
        finally
        {
          if (tmpMask != null)
          {
            tmpMask.Dispose();
            tmpMask = null;
          }
          // Disposes the color copy whenever it was not already released, for example after the
          // BinFormat path or an exception.
          if (brightnessDib != null)
          {
            brightnessDib.Dispose();
            brightnessDib = null;
          }
        }
      }
      else
      {
        // The plain engine returns the base height itself and produces no new calibration.
        baseHeight = this.flattenBackground.Correct(this.d3ViewerData.ModelData.HeightData.DibHeight);
        newGCalibration = null;
      }
    }
  }
}
