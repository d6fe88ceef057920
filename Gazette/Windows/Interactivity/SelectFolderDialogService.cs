/*
 * Shows a SelectFolderDialog for a SelectFolderDialogServiceRequest and returns a
 * SelectFolderDialogServiceResponse. The request properties that are set are copied onto a new
 * dialog, and the dialog is shown with the request's Owner. Its result and folder names are then
 * read back. Other request types get null.
 */
using System.Windows;
using Gazette.Win32;

namespace Gazette.Windows.Interactivity
{
    public class SelectFolderDialogService : InteractionService
    {
        #region Interactivity/InteractionService override
        /// <summary>
        /// Execute the interaction service request.
        /// </summary>
        /// <param name="request">The <see cref="IInteractionServiceRequest"/> which holds the data for the interaction service.</param>
        /// <returns>The result of executing the interaction service request.</returns>
        protected internal override IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            string folderName = null;
            string[] folderNames = null;
            string safeFolderName = null;
            string[] safeFolderNames = null;

            // Only this request type is handled; anything else falls through to the null return.
            if (request is SelectFolderDialogServiceRequest sfdsr)
            {
                // A new dialog for each call, so nothing carries over from an earlier request.
                SelectFolderDialog sfd = new SelectFolderDialog();
                if (sfdsr.CheckPathExists.HasValue) { sfd.CheckPathExists = sfdsr.CheckPathExists.Value; }
                if (sfdsr.CustomPlaces is not null) { sfd.CustomPlaces = sfdsr.CustomPlaces; }
                if (sfdsr.DereferenceLinks.HasValue) { sfd.DereferenceLinks = sfdsr.DereferenceLinks.Value; }
                // Null settings are skipped, so the dialog keeps its own defaults for them.
                if (sfdsr.FolderName is not null) { sfd.FolderName = sfdsr.FolderName; }
                if (sfdsr.InitialDirectory is not null) { sfd.InitialDirectory = sfdsr.InitialDirectory; }
                if (sfdsr.Multiselect.HasValue) { sfd.Multiselect = sfdsr.Multiselect.Value; }
                if (sfdsr.Tag is not null) { sfd.Tag = sfdsr.Tag; }
                if (sfdsr.Title is not null) { sfd.Title = sfdsr.Title; }

                // The folder properties are read whatever ShowDialog returns, so callers should
                // check Result before using them.
                bool? result = sfd.ShowDialog(sfdsr.Owner);
                folderName = sfd.FolderName;
                folderNames = sfd.FolderNames;
                safeFolderName = sfd.SafeFolderName; 
                safeFolderNames = sfd.SafeFolderNames;

                return new SelectFolderDialogServiceResponse(result, folderName, folderNames, safeFolderName, safeFolderNames);
            }
            
            return null;
        }
        #endregion
    }
}
