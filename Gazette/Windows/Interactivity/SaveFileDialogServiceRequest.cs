/*
 * Carries the settings for one SaveFileDialogService call; a null property leaves that dialog
 * setting at its default.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;

namespace Gazette.Windows.Interactivity
{
    public sealed class SaveFileDialogServiceRequest : IInteractionServiceRequest
    {
        public bool? AddExtension { get; set; }
        public bool? CheckFileExists { get; set; }
        public bool? CheckPathExists { get; set; }
        /// <summary>
        /// Asks the dialog to confirm before naming a file that does not exist yet.
        /// </summary>
        public bool? CreatePrompt { get; set; }
        public IList<FileDialogCustomPlace> CustomPlaces { get; set; }
        public string DefaultExt { get; set; }
        public bool? DereferenceLinks { get; set; }
        public string FileName { get; set; }
        public string Filter { get; set; }
        public int? FilterIndex { get; set; }
        public string InitialDirectory { get; set; }
        /// <summary>
        /// Asks the dialog to confirm before choosing a file that already exists.
        /// </summary>
        public bool? OverwritePrompt { get; set; }
        public bool? RestoreDirectory { get; set; }
        public object Tag { get; set; }
        public string Title { get; set; }
        public bool? ValidateNames { get; set; }
        /// <summary>
        /// Window the dialog is shown over.
        /// </summary>
        public Window Owner { get; set; }
    }
}
