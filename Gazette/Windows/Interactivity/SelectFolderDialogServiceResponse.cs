/*
 * Holds the read-only outcome of one SelectFolderDialogService call, filled by its internal
 * constructor from the dialog's properties.
 */
namespace Gazette.Windows.Interactivity
{
    public sealed class SelectFolderDialogServiceResponse : IInteractionServiceResponse
    {
        internal SelectFolderDialogServiceResponse(
            bool? result,
            string folderName,
            string[] folderNames,
            string safeFolderName,
            string[] safeFolderNames)
        {
            Result = result;
            FolderName = folderName;
            FolderNames = folderNames;
            SafeFolderName = safeFolderName;
            SafeFolderNames = safeFolderNames;
        }

        /// <summary>
        /// ShowDialog's return value; check it before using the folder names.
        /// </summary>
        public bool? Result { get; }
        public string FolderName { get; }
        public string[] FolderNames { get; }
        /// <summary>
        /// Copied from the dialog's SafeFolderName.
        /// </summary>
        public string SafeFolderName { get; }
        public string[] SafeFolderNames { get; }
    }
}
