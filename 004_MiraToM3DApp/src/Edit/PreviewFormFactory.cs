using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Edit
{
    /// <summary>
    /// Represents a factory which creates a three-dimensional preview form.
    /// </summary>
    public class PreviewFormFactory : IPreviewFormFactory
    {
        /// <summary>
        /// Creates a three-dimensional preview form.
        /// </summary>
        /// <returns>
        /// A created form object.
        /// </returns>
        public ID3PreviewForm Create()
        {
            ID3PreviewForm form = M3DFactory.Instance.CreateD3PreviewForm();
            // The operation is built for the new form's own viewer control and attached before
            // returning, so callers get a ready form.
            var op = M3DFactory.Instance.CreateD3ViewerControlOperation(form.D3ViewerControl);
            form.D3ViewerControl.SetOperation(op);
            return form;
        }
    }
}
