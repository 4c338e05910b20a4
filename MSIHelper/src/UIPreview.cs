using System;

namespace MSIHelper
{
    /// <summary>
    /// Owns one preview handle; disposing it closes the preview and so hides its dialog.
    /// </summary>
    public class UIPreview : IDisposable
    {
        public UIPreview(IntPtr handle)
        {
            msiHandle = new MSIHandle(handle);
        }

        public void PreviewDialog(string dialog)
        {
            Installer.TrackResult(MSI.MsiPreviewDialog(msiHandle.Handle, dialog));
        }

        public void Dispose()
        {
            msiHandle.Dispose();
        }

        private readonly MSIHandle msiHandle;
    }
}
