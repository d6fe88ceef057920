/*
 * Shows a SaveFileDialog for a SaveFileDialogServiceRequest and packs the outcome into a
 * SaveFileDialogServiceResponse. Each request property that is set is copied onto a new dialog,
 * and unset ones keep the dialog's defaults. The dialog is shown modally over the request's Owner,
 * then its result, file names, filter index and safe names are read back. Any other request type
 * gets null.
 */
using System.Windows;
using Microsoft.Win32;

namespace Gazette.Windows.Interactivity
{
    public sealed class SaveFileDialogService : InteractionService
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
            string safeFileName = null;
            string[] safeFileNames = null;

            // Requests of other types fall through to the null return, so a caller can tell a
            // mismatched request from a cancelled dialog, which still yields a response.
            if (request is SaveFileDialogServiceRequest sfdsr)
            {
                SaveFileDialog sfd = new SaveFileDialog();
                if (sfdsr.AddExtension.HasValue) { sfd.AddExtension = sfdsr.AddExtension.Value; }
                if (sfdsr.CheckFileExists.HasValue) { sfd.CheckFileExists = sfdsr.CheckFileExists.Value; }
                if (sfdsr.CheckPathExists.HasValue) { sfd.CheckPathExists = sfdsr.CheckPathExists.Value; }
                // CreatePrompt and OverwritePrompt are the save-only settings; the rest match the
                // open dialog service.
                if (sfdsr.CreatePrompt.HasValue) { sfd.CreatePrompt = sfdsr.CreatePrompt.Value; }
                if (sfdsr.CustomPlaces is not null) { sfd.CustomPlaces = sfdsr.CustomPlaces; }
                if (sfdsr.DefaultExt is not null) { sfd.DefaultExt = sfdsr.DefaultExt; }
                if (sfdsr.DereferenceLinks.HasValue) { sfd.DereferenceLinks = sfdsr.DereferenceLinks.Value; }
                if (sfdsr.FileName is not null) { sfd.FileName = sfdsr.FileName; }
                if (sfdsr.Filter is not null) { sfd.Filter = sfdsr.Filter; }
                if (sfdsr.FilterIndex.HasValue) { sfd.FilterIndex = sfdsr.FilterIndex.Value; }
                if (sfdsr.InitialDirectory is not null) { sfd.InitialDirectory = sfdsr.InitialDirectory; }
                if (sfdsr.OverwritePrompt.HasValue) { sfd.OverwritePrompt = sfdsr.OverwritePrompt.Value; }
                if (sfdsr.RestoreDirectory.HasValue) { sfd.RestoreDirectory = sfdsr.RestoreDirectory.Value; }
                if (sfdsr.Tag is not null) { sfd.Tag = sfdsr.Tag; }
                if (sfdsr.Title is not null) { sfd.Title = sfdsr.Title; }
                if (sfdsr.ValidateNames.HasValue) { sfd.ValidateNames = sfdsr.ValidateNames.Value; }

                // Blocks until the dialog closes; Result is true when the user confirms, so check
                // it before using FileName.
                bool? result = sfd.ShowDialog(sfdsr.Owner);
                fileName = sfd.FileName;
                fileNames = sfd.FileNames;
                // FilterIndex as the dialog left it, counted from 1, which tells which Filter
                // entry was selected.
                filterIndex = sfd.FilterIndex;
                safeFileName = sfd.SafeFileName;
                safeFileNames = sfd.SafeFileNames;

                return new SaveFileDialogServiceResponse(result, fileName, fileNames, filterIndex, safeFileName, safeFileNames);
            }
            
            return null;
        }
        #endregion
    }
}
