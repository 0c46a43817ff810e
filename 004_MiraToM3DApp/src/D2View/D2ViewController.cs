/*
 * Connects a document form's 2D viewer to the D2View commands and to the document's 2D display
 * method. The constructor captures the document, the command sets and the form, and it creates a
 * magnify operation for the form's D2ViewerControl. Initialize and Uninitialize attach and detach
 * that operation. InitializeCommands and UninitializeCommands add and remove the command, fit and
 * display-method handlers in matching pairs. The mode command and the document's display method
 * are kept in step both ways, and isDispModeChanging stops each side from echoing a change back.
 * Zoom commands change the viewer's magnification and clear the Fit check.
 */
using System;
using System.Linq;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D2View;


namespace MiraTo.M3DApp.D2View
{
    /// <summary>
    /// Provides full D2View controller.
    /// </summary>
    public class D2ViewController: IController, IDisposable
    {

        #region "Constant"

        /// <summary>
        /// Magnification.
        /// </summary>
        public const double Magnification = 1.2;

        #endregion


        /// <summary>
        /// Document instance.
        /// </summary>
        private D3MeasurementDocument document;

        /// <summary>
        /// D2View command set.
        /// </summary>
        private D2ViewCommandSet commands;

        /// <summary>
        /// File command set.
        /// </summary>
        private FileCommandSet fileCommands;

        /// <summary>
        /// Document form instance.
        /// </summary>
        private IDocumentForm documentForm;

        /// <summary>
        /// Operation for D2View.
        /// </summary>
        private D2MagnifyOperation operation;

        /// <summary>
        /// Flag for suspend operation.
        /// </summary>
        private bool suspendOperation = false;

        /// <summary>
        /// Whether D2 display mode is changing.
        /// </summary>
        private bool isDispModeChanging;


        /// <summary>
        /// Initialize new instance.
        /// </summary>
        /// <param name="_document">Document.</param>
        /// <param name="_commands">Command set.</param>
        /// <param name="_documentForm">Document form.</param>
        public D2ViewController(D3MeasurementDocument _document, ICommandSet _commands, IDocumentForm _documentForm)
        {
            document = _document;
            commands = _commands.D2ViewCommands;
            fileCommands = _commands.FileCommands;
            documentForm = _documentForm;

            // The operation is bound to this form's D2ViewerControl once, at construction. The
            // same instance is reused by every Initialize/Uninitialize cycle and is released only
            // in Dispose.
            operation = M3DFactory.Instance.CreateD2MagnifyOperation(_documentForm.D2ViewerControl);
        }

        /// <summary>
        /// Dispose controller.
        /// </summary>
        public void Dispose()
        {
            // Dispose clears documentForm and document, so UninitializeCommands and Uninitialize
            // must run before it. Called afterwards, they would dereference null. The operation is
            // disposed here and not in Uninitialize because Initialize reuses it.
            this.document = null;
            this.documentForm = null;
            this.operation.Dispose();
            this.operation = null;
        }
       

        #region "IController"

        /// <summary>
        /// Initializes controller.
        /// </summary>
        public void Initialize(IControllerInitializeParameter param)
        {
            // While suspendOperation is set, neither Initialize nor Uninitialize touches the
            // viewer's operation, so the two stay symmetric.
            if (!suspendOperation)
            {
                this.documentForm.D2ViewerControl.SetOperation(this.operation);
            }
        }

        /// <summary>
        /// Uninitializes controller.
        /// </summary>
        public void Uninitialize()
        {
            if (!suspendOperation)
            {
                // Passing null detaches this controller's magnify operation from the viewer.
                this.documentForm.D2ViewerControl.SetOperation(null);
            }
        }

        /// <summary>
        /// Initializes command.
        /// </summary>
        public void InitializeCommands()
        {
            var d2Control = this.documentForm.D2ViewerControl;
            var data = this.document.Data;

            // The Texture entry is enabled when the data supports either a Texture or a Brightness
            // 2D display. For example, data valid only for Brightness still enables Texture.
            this.commands.ModeCommand.SetEnabled(
                D2DispModeIndex.Texture,
                data.ApplicationData.IsValidD2DispMode(DisplayMethods.Texture) || data.ApplicationData.IsValidD2DispMode(DisplayMethods.Brightness));

            // update disp mode
            this.UpdateDispModeCommand();

            // Only a DocumentFormDoubleView form listens for display-method changes made on the
            // document. UninitializeCommands repeats the same type test, so the handler is removed
            // exactly when it was added.
            if (this.documentForm.AsForm is DocumentFormDoubleView)
            {
                this.document.D2DisplayMethodChanged += this.Document_D2DisplayMethodChanged;
            }

            // The Fit check is copied from the viewer before FitChanged is subscribed. Later
            // changes made in the viewer then flow back through d2Control_FitChanged.
            this.commands.FitCommand.Checked = d2Control.Fit;

            d2Control.FitChanged += d2Control_FitChanged;

            // The Execute handlers are attached only after the initial mode and fit values are
            // set, so those assignments cannot reach them.
            this.commands.ModeCommand.Execute += ModeCommand_Execute;
            this.commands.FitCommand.Execute += FitCommand_Execute;
            this.commands.ReduceCommand.Execute += ReduceCommand_Execute;
            this.commands.MagnifyCommand.Execute += MagnifyCommand_Execute;

            this.commands.X1command.Execute += X1command_Execute;
        }

        /// <summary>
        /// Uninitializes commands.
        /// </summary>
        public void UninitializeCommands()
        {
            var d2Control = this.documentForm.D2ViewerControl;

            // This must mirror InitializeCommands. A handler left attached would keep this
            // controller referenced by the viewer and the commands.
            d2Control.FitChanged -= d2Control_FitChanged;

            this.commands.ModeCommand.Execute -= ModeCommand_Execute;
            this.commands.FitCommand.Execute -= FitCommand_Execute;
            this.commands.ReduceCommand.Execute -= ReduceCommand_Execute;
            this.commands.MagnifyCommand.Execute -= MagnifyCommand_Execute;

            this.commands.X1command.Execute -= X1command_Execute;

            if (this.documentForm.AsForm is DocumentFormDoubleView)
            {
                this.document.D2DisplayMethodChanged -= this.Document_D2DisplayMethodChanged;
            }
        }

        #endregion

        /// <summary>
        /// Handles DispMode Execute event of command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void ModeCommand_Execute(object sender, EventArgs e)
        {
            // Returns while a mode change or a command update is in progress. If a SelectedValue
            // written by UpdateDispModeCommand raises Execute, it therefore does not write back to
            // the document.
            if (this.isDispModeChanging)
            {
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            // The flag is set before D2DisplayMethod is assigned. A D2DisplayMethodChanged raised
            // during that assignment is then ignored by Document_D2DisplayMethodChanged and does
            // not re-select the command value.
            this.isDispModeChanging = true;

            try
            {
                var data = this.document.Data;

                // Only Texture and Surface are mapped. Any other selected value, such as
                // Wireframe, leaves the document's display method unchanged.
                switch (this.commands.ModeCommand.SelectedValue)
                {
                    case D2DispModeIndex.Texture:
                        this.document.D2DisplayMethod = D3MeasurementDocumentDisplayMethod.Texture;
                        break;

                    case D2DispModeIndex.Surface:
                        this.document.D2DisplayMethod = D3MeasurementDocumentDisplayMethod.Surface;
                        break;
                }
            }
            finally
            {
                // The flag is reset in finally. Otherwise an exception from the document setter
                // would leave every later mode change and document notification ignored.
                this.isDispModeChanging = false;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Handles Execute event of fit command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void FitCommand_Execute(object sender, EventArgs e)
        {
            // Setting Fit may raise FitChanged. d2Control_FitChanged then finds Checked already
            // equal and changes nothing further.
            this.documentForm.D2ViewerControl.Fit = this.commands.FitCommand.Checked;
        }

        /// <summary>
        /// Handles FitChanged event of D2ViewerCtrl.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void d2Control_FitChanged(object sender, EventArgs e)
        {
            var d2Control = this.documentForm.D2ViewerControl;

            // Comparing first avoids rewriting Checked when the change came from
            // FitCommand_Execute. Without it, the change would round-trip between the command and
            // the viewer.
            if (this.commands.FitCommand.Checked != d2Control.Fit)
            {
                this.commands.FitCommand.Checked = d2Control.Fit;
            }
        }

        /// <summary>
        /// Handles Execute event of reduce command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void ReduceCommand_Execute(object sender, EventArgs e)
        {
            // Reduce and Magnify both step by the 1.2 factor, and the flag chooses the direction:
            // false here, true for magnify. The Fit check is cleared after every explicit zoom.
            this.documentForm.D2ViewerControl.SetMagnification(Magnification, false);
            this.commands.FitCommand.Checked = false;
        }

        /// <summary>
        /// Handles Execute event of magnify command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void MagnifyCommand_Execute(object sender, EventArgs e)
        {
            this.documentForm.D2ViewerControl.SetMagnification(Magnification, true);
            this.commands.FitCommand.Checked = false;
        }

        /// <summary>
        /// Handles Execute event of x1 magnification command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void X1command_Execute(object sender, EventArgs e)
        {
            // Sets an absolute scale of 1.0 whatever the current zoom, unlike the relative 1.2
            // steps of Reduce and Magnify.
            this.documentForm.D2ViewerControl.SetMagnificationAbsolute(1.0f);
            this.commands.FitCommand.Checked = false;
        }

        /// <summary>
        /// Handles D2DisplayMethodChanged event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argument.</param>
        private void Document_D2DisplayMethodChanged(object sender, EventArgs e)
        {
            // Changes started by ModeCommand_Execute are skipped. Only changes made elsewhere
            // update the command.
            if (this.isDispModeChanging)
            {
                return;
            }

            this.UpdateDispModeCommand();
        }

        /// <summary>
        /// Updates D2 display mode command.
        /// </summary>
        private void UpdateDispModeCommand()
        {
            // The flag guards the SelectedValue writes below against running ModeCommand_Execute
            // and writing back to the document.
            this.isDispModeChanging = true;
            try
            {
                switch (this.document.D2DisplayMethod)
                {
                    case D3MeasurementDocumentDisplayMethod.Texture:
                        this.commands.ModeCommand.SelectedValue = D2DispModeIndex.Texture;
                        break;

                    case D3MeasurementDocumentDisplayMethod.Surface:
                        this.commands.ModeCommand.SelectedValue = D2DispModeIndex.Surface;
                        break;

                    case D3MeasurementDocumentDisplayMethod.WireFrame:
                        // Wireframe is selected only if the mode command lists it. Otherwise the
                        // command shows Surface while the document stays WireFrame.
                        if (this.commands.ModeCommand.Values.Any(v => v == D2DispModeIndex.Wireframe))
                        {
                            this.commands.ModeCommand.SelectedValue = D2DispModeIndex.Wireframe;
                        }
                        else
                        {
                            this.commands.ModeCommand.SelectedValue = D2DispModeIndex.Surface;
                        }
                        break;
                }
            }
            finally
            {
                this.isDispModeChanging = false;
            }
        }
    }
}
