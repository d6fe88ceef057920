/*
 * Carries the settings for one OpenFileDialogService call; a property left null keeps the dialog's
 * own default for that setting.
 */
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;

namespace Gazette.Windows.Interactivity
{
    public sealed class OpenFileDialogServiceRequest : IInteractionServiceRequest
    {
        public bool? AddExtension { get; set; }
        public bool? CheckFileExists { get; set; }
        public bool? CheckPathExists { get; set; }
        public IList<FileDialogCustomPlace> CustomPlaces { get; set; }
        public string DefaultExt { get; set; }
        public bool? DereferenceLinks { get; set; }
        public string FileName { get; set; }
        public string Filter { get; set; }
        /// <summary>
        /// Copied to the dialog's FilterIndex, which counts the Filter entries from 1.
        /// </summary>
        public int? FilterIndex { get; set; }
        public string InitialDirectory { get; set; }
        public bool? Multiselect { get; set; }
        public bool? ReadOnlyChecked { get; set; }
        public bool? RestoreDirectory { get; set; }
        public bool? ShowReadOnly { get; set; }
        public object Tag { get; set; }
        public string Title { get; set; }
        public bool? ValidateNames { get; set; }
        /// <summary>
        /// Window the dialog is shown over; it is passed straight to ShowDialog.
        /// </summary>
        public Window Owner { get; set; }
    }
}
