/*
 * Holds the outcome of one OpenFileDialogService call as read-only values; the constructor is
 * internal, so only code in this assembly creates it.
 */
namespace Gazette.Windows.Interactivity
{
    public sealed class OpenFileDialogServiceResponse : IInteractionServiceResponse
    {
        internal OpenFileDialogServiceResponse(
            bool? result,
            string fileName,
            string[] fileNames,
            int filterIndex,
            bool readOnlyChecked,
            string safeFileName,
            string[] safeFileNames)
        {
            Result = result;
            FileName = fileName;
            FileNames = fileNames;
            FilterIndex = filterIndex;
            ReadOnlyChecked = readOnlyChecked;
            SafeFileName = safeFileName;
            SafeFileNames = safeFileNames;
        }

        /// <summary>
        /// The dialog's ShowDialog return value; true when the user confirmed a choice.
        /// </summary>
        public bool? Result { get; }
        public string FileName { get; }
        public string[] FileNames { get; }
        public int FilterIndex { get; }
        public bool ReadOnlyChecked { get; }
        /// <summary>
        /// File name without its folder path, as the dialog's SafeFileName gives it.
        /// </summary>
        public string SafeFileName { get; }
        public string[] SafeFileNames { get; }
    }
}
