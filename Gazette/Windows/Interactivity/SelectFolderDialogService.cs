using System.Windows;
using Gazette.Win32;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// Shows the folder picker from Gazette.Win32 and returns the selected folders to a view model.
    /// </summary>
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

            // Other request types produce a null response.
            if (request is SelectFolderDialogServiceRequest sfdsr)
            {
                // Request values are copied only when present, so unset ones keep the picker
                // defaults.
                SelectFolderDialog ofd = new SelectFolderDialog();
                if (sfdsr.CheckPathExists.HasValue) { ofd.CheckPathExists = sfdsr.CheckPathExists.Value; }
                if (sfdsr.CustomPlaces is not null) { ofd.CustomPlaces = sfdsr.CustomPlaces; }
                if (sfdsr.DereferenceLinks.HasValue) { ofd.DereferenceLinks = sfdsr.DereferenceLinks.Value; }
                if (sfdsr.FolderName is not null) { ofd.FolderName = sfdsr.FolderName; }
                if (sfdsr.InitialDirectory is not null) { ofd.InitialDirectory = sfdsr.InitialDirectory; }
                if (sfdsr.Multiselect.HasValue) { ofd.Multiselect = sfdsr.Multiselect.Value; }
                if (sfdsr.Tag is not null) { ofd.Tag = sfdsr.Tag; }
                if (sfdsr.Title is not null) { ofd.Title = sfdsr.Title; }

                // With a null owner the picker is shown without an owning window.
                bool? result = ofd.ShowDialog(sfdsr.Owner);
                // Read regardless of the result, so after a cancel these may not reflect a choice.
                folderName = ofd.FolderName;
                folderNames = ofd.FolderNames;
                safeFolderName = ofd.SafeFolderName; 
                safeFolderNames = ofd.SafeFolderNames;

                return new SelectFolderDialogServiceResponse(result, folderName, folderNames, safeFolderName, safeFolderNames);
            }
            
            return null;
        }
        #endregion
    }
}
