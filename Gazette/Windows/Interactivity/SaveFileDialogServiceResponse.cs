/*
 * Holds the read-only outcome of one SaveFileDialogService call; its internal constructor keeps
 * creation inside this assembly.
 */
namespace Gazette.Windows.Interactivity
{
    public sealed class SaveFileDialogServiceResponse : IInteractionServiceResponse
    {
        internal SaveFileDialogServiceResponse(
            bool? result,
            string fileName,
            string[] fileNames,
            int filterIndex,
            string safeFileName,
            string[] safeFileNames)
        {
            Result = result;
            FileName = fileName;
            FileNames = fileNames;
            FilterIndex = filterIndex;
            SafeFileName = safeFileName;
            SafeFileNames = safeFileNames;
        }

        /// <summary>
        /// The dialog's ShowDialog return value; true when the user confirmed a file name.
        /// </summary>
        public bool? Result { get; }
        public string FileName { get; }
        public string[] FileNames { get; }
        public int FilterIndex { get; }
        /// <summary>
        /// The chosen name without its folder path.
        /// </summary>
        public string SafeFileName { get; }
        public string[] SafeFileNames { get; }
    }
}
