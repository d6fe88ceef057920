using System.Windows;
using Microsoft.Win32;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// Opens the standard Win32 save-file dialog for a view model and reports the chosen target.
    /// </summary>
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

            // Requests of any other type return null rather than throwing.
            if (request is SaveFileDialogServiceRequest ofdsr)
            {
                // Only the request values that were set are applied; the rest keep the dialog
                // defaults.
                SaveFileDialog sfd = new SaveFileDialog();
                if (ofdsr.AddExtension.HasValue) { sfd.AddExtension = ofdsr.AddExtension.Value; }
                if (ofdsr.CheckFileExists.HasValue) { sfd.CheckFileExists = ofdsr.CheckFileExists.Value; }
                if (ofdsr.CheckPathExists.HasValue) { sfd.CheckPathExists = ofdsr.CheckPathExists.Value; }
                if (ofdsr.CreatePrompt.HasValue) { sfd.CreatePrompt = ofdsr.CreatePrompt.Value; }
                if (ofdsr.CustomPlaces is not null) { sfd.CustomPlaces = ofdsr.CustomPlaces; }
                if (ofdsr.DefaultExt is not null) { sfd.DefaultExt = ofdsr.DefaultExt; }
                if (ofdsr.DereferenceLinks.HasValue) { sfd.DereferenceLinks = ofdsr.DereferenceLinks.Value; }
                if (ofdsr.FileName is not null) { sfd.FileName = ofdsr.FileName; }
                if (ofdsr.Filter is not null) { sfd.Filter = ofdsr.Filter; }
                if (ofdsr.FilterIndex.HasValue) { sfd.FilterIndex = ofdsr.FilterIndex.Value; }
                if (ofdsr.InitialDirectory is not null) { sfd.InitialDirectory = ofdsr.InitialDirectory; }
                if (ofdsr.OverwritePrompt.HasValue) { sfd.OverwritePrompt = ofdsr.OverwritePrompt.Value; }
                if (ofdsr.RestoreDirectory.HasValue) { sfd.RestoreDirectory = ofdsr.RestoreDirectory.Value; }
                if (ofdsr.Tag is not null) { sfd.Tag = ofdsr.Tag; }
                if (ofdsr.Title is not null) { sfd.Title = ofdsr.Title; }
                if (ofdsr.ValidateNames.HasValue) { sfd.ValidateNames = ofdsr.ValidateNames.Value; }

                // A null owner shows the dialog without an owning window.
                bool? result = sfd.ShowDialog(ofdsr.Owner);
                // Read even after cancel, so these may hold the initial name instead of a user
                // choice.
                fileName = sfd.FileName;
                fileNames = sfd.FileNames;
                filterIndex = sfd.FilterIndex;
                safeFileName = sfd.SafeFileName;
                safeFileNames = sfd.SafeFileNames;

                // Callers should check Result first; a false or null result means nothing was
                // chosen to save.
                return new SaveFileDialogServiceResponse(result, fileName, fileNames, filterIndex, safeFileName, safeFileNames);
            }
            
            return null;
        }
        #endregion
    }
}
