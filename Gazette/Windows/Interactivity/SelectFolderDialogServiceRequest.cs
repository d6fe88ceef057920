/*
 * Carries the settings for one SelectFolderDialogService call; a null property leaves that setting
 * on the dialog unchanged.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;

namespace Gazette.Windows.Interactivity
{
    public sealed class SelectFolderDialogServiceRequest : IInteractionServiceRequest
    {
        public bool? CheckPathExists { get; set; }
        public IList<FileDialogCustomPlace> CustomPlaces { get; set; }
        public bool? DereferenceLinks { get; set; }
        /// <summary>
        /// Copied to the dialog's FolderName before it is shown.
        /// </summary>
        public string FolderName { get; set; }
        public string InitialDirectory { get; set; }
        public bool? Multiselect { get; set; }
        public object Tag { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Passed to ShowDialog.
        /// </summary>
        public Window Owner { get; set; }
    }
}
