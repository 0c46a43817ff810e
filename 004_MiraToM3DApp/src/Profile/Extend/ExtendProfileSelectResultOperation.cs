/*
 * Selects and highlights measurement results in response to chart mouse actions. SelectResult
 * makes a result the document's selected result and scrolls the result list to it. PointResult
 * marks exactly the given extended profile result as pointed and clears the rest.
 */
using System;
using MiraTo.M3DApp.Common;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.Extend
{
  public class ExtendProfileSelectResultOperation
  {
    public event EventHandler ResultPointed;

    readonly D3MeasurementDocument document;
    readonly IMeasurementResultListController resultController;
    
    /// <summary>
    /// True only while SelectResult is running, so code reacting to the selection change can tell
    /// that it came from the chart.
    /// </summary>
    bool mouseSelected;
    public bool MouseSelected
    {
      get { return this.mouseSelected; }
      set { this.mouseSelected = value; }
    }

    public ExtendProfileSelectResultOperation(D3MeasurementDocument document, IMeasurementResultListController resultController)
    {
      this.document = document;
      this.resultController = resultController;
    }

    public void SelectResult(IMeasurementResult result)
    {
      try {
        this.mouseSelected = true;
        this.document.Results.SelectedResult = result;
        this.resultController.EnsureVisibleSelectedResult();
      }
      finally {
        // Reset in finally so an exception from the selection or list update cannot leave the flag
        // set.
        this.mouseSelected = false;
      }
    }

    public void PointResult(IExtendProfileResult _pointedResult)
    {
      foreach (var result in this.document.Results) {
        if (result is IExtendProfileResult) {
          var extendResult = (IExtendProfileResult)result;
          // Both sides are interface-typed, so == compares references; passing null clears Pointed
          // on every extended result.
          if (extendResult == _pointedResult) {
            extendResult.Pointed = true;

            // 結果ハイライト表示
            if (this.ResultPointed != null) {
              // Raised once for each matching result, after its Pointed flag is set.
              this.ResultPointed(this, EventArgs.Empty);
            }
          }
          else {
            extendResult.Pointed = false;
          }
        }
      }
    }
  }
}
