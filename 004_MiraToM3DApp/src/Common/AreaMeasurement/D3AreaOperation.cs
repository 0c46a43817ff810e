/*
 * Passes 3D viewer mouse input either to the shared measurement result text or to a view operation
 * created by M3DFactory. The text gets priority while it is being dragged. Initialize and
 * Uninitialize forward to both. Dispose disposes only the view operation and drops the other
 * references.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;

namespace MiraTo.M3DApp.Common.AreaMeasurement
{

    class D3AreaOperation : ID3ViewerControlOperation, IDisposable
    {
        D3ViewerControl d3Control;
        ID3ViewerControlRenderer renderer;
        ID3ViewOperation d3Operation;
        MeasurementResultTextOperation resultTextOperation;

        public D3AreaOperation(D3ViewerControl _d3Control, ID3ViewerControlRenderer _renderer, MeasurementResultTextOperation _resultTextOperation)
        {
            d3Control = _d3Control;
            renderer = _renderer;

            d3Operation = M3DFactory.Instance.CreateD3ViewOperation(d3Control);
            resultTextOperation = _resultTextOperation;
        }

        public void Dispose()
        {
            d3Control = null;
            renderer = null;

            d3Operation.Dispose();
            d3Operation = null;

            resultTextOperation = null;
        }

        public void Initialize()
        {
            d3Operation.Initialize();

            resultTextOperation.Initialize(renderer);
        }

        public void Uninitialize()
        {
            d3Operation.Uninitialize();

            resultTextOperation.Uninitialize();
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            // During a rotation the text is not offered the press, so the press goes straight to
            // the view operation.
            if (!d3Operation.IsInRotation)
            {
                if (resultTextOperation.MouseDown(sender, e))
                    return;
            }

            d3Operation.MouseDown(sender, e);
        }

        public virtual void MouseUp(object sender, MouseEventArgs e)
        {
            // An active text drag takes the release. Otherwise the view operation gets
            // BeginMouseUp and then MouseUp, in that order.
            if (resultTextOperation.IsOperating)
            {
                resultTextOperation.MouseUp(sender, e);
                return;
            }

            d3Operation.BeginMouseUp(sender, e);
            d3Operation.MouseUp(sender, e);
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            // A text drag move is wrapped in a suspend/resume pair with a fresh token, so the move
            // ends in one redraw. This path calls renderer directly, so it needs a renderer.
            if (resultTextOperation.IsOperating)
            {
                object suspendObj = new object();
                renderer.SuspendRender(suspendObj);
                try
                {
                    resultTextOperation.MouseMove(sender, e);
                }
                finally
                {
                    renderer.ResumeRender(suspendObj);
                }

                return;
            }

            d3Operation.MouseMove(sender, e);
        }

        public void MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel events go only to the view operation.
            d3Operation.MouseWheel(sender, e);
        }
    }
}
