/*
 * Shows an OpenFileDialog for an OpenFileDialogServiceRequest and reports what the user picked.
 * Each request property that is set (non-null, or a nullable with a value) is copied onto a new
 * dialog, so unset ones keep the dialog's own defaults. The dialog is then shown modally over the
 * request's Owner. Its result, selected names, filter index and read-only state are read back into
 * an OpenFileDialogServiceResponse. Any other request type gets null.
 */
using System.Windows;
using Microsoft.Win32;

namespace Gazette.Windows.Interactivity
{
    public sealed class OpenFileDialogService : InteractionService
    {
        #region Interactivity/InteractionService override
        /// <summary>
        /// Execute the interaction service request.
        /// </summary>
        /// <param name="request">The <see cref="IInteractionServiceRequest"/> which holds the data for the interaction service.</param>
        /// <returns>The result of executing the interaction service request.</returns>
        protected internal override IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            string fileName = null;
            string[] fileNames = null;
            int filterIndex = -1;
            bool readOnlyChecked = false;
            string safeFileName = null;
            string[] safeFileNames = null;

            // Only this request type is handled; a request built for another service falls through
            // to the null return.
            if (request is OpenFileDialogServiceRequest ofdsr)
            {
                // A fresh dialog for each call, so no settings or selections carry over between
                // requests.
                OpenFileDialog ofd = new OpenFileDialog();
                if (ofdsr.AddExtension.HasValue) { ofd.AddExtension = ofdsr.AddExtension.Value; }
                if (ofdsr.CheckFileExists.HasValue) { ofd.CheckFileExists = ofdsr.CheckFileExists.Value; }
                if (ofdsr.CheckPathExists.HasValue) { ofd.CheckPathExists = ofdsr.CheckPathExists.Value; }
                if (ofdsr.CustomPlaces is not null) { ofd.CustomPlaces = ofdsr.CustomPlaces; }
                if (ofdsr.DefaultExt is not null) { ofd.DefaultExt = ofdsr.DefaultExt; }
                if (ofdsr.DereferenceLinks.HasValue) { ofd.DereferenceLinks = ofdsr.DereferenceLinks.Value; }
                if (ofdsr.FileName is not null) { ofd.FileName = ofdsr.FileName; }
                if (ofdsr.Filter is not null) { ofd.Filter = ofdsr.Filter; }
                if (ofdsr.FilterIndex.HasValue) { ofd.FilterIndex = ofdsr.FilterIndex.Value; }
                if (ofdsr.InitialDirectory is not null) { ofd.InitialDirectory = ofdsr.InitialDirectory; }
                if (ofdsr.Multiselect.HasValue) { ofd.Multiselect = ofdsr.Multiselect.Value; }
                if (ofdsr.ReadOnlyChecked.HasValue) { ofd.ReadOnlyChecked = ofdsr.ReadOnlyChecked.Value; }
                if (ofdsr.RestoreDirectory.HasValue) { ofd.RestoreDirectory = ofdsr.RestoreDirectory.Value; }
                if (ofdsr.ShowReadOnly.HasValue) { ofd.ShowReadOnly = ofdsr.ShowReadOnly.Value; }
                if (ofdsr.Tag is not null) { ofd.Tag = ofdsr.Tag; }
                if (ofdsr.Title is not null) { ofd.Title = ofdsr.Title; }
                if (ofdsr.ValidateNames.HasValue) { ofd.ValidateNames = ofdsr.ValidateNames.Value; }

                // Blocks until the dialog closes; the result is true when the user confirms and
                // false when the dialog is cancelled.
                bool? result = ofd.ShowDialog(ofdsr.Owner);
                // The selection is read whatever the result was, so callers should check Result
                // before using FileName or FileNames.
                fileName = ofd.FileName;
                fileNames = ofd.FileNames;
                filterIndex = ofd.FilterIndex;
                readOnlyChecked = ofd.ReadOnlyChecked;
                safeFileName = ofd.SafeFileName;
                safeFileNames = ofd.SafeFileNames;

                return new OpenFileDialogServiceResponse(result, fileName, fileNames, filterIndex, readOnlyChecked, safeFileName, safeFileNames);
            }
            
            return null;
        }
        #endregion
    }
}
