using System.Windows;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// Carries the window that was acted on and, for a modal show, its dialog result.
    /// </summary>
    public sealed class WindowManagementServiceResponse : IInteractionServiceResponse
    {
        #region Constructors
        /// <summary>
        /// The optional result is null unless the window was shown modally.
        /// </summary>
        internal WindowManagementServiceResponse(Window window, bool? result = null)
        {
            Window = window;
            Result = result;
        }
        /// <summary>
        /// Takes precedence over the optional-argument overload for a single-argument call, so
        /// Result stays null.
        /// </summary>
        internal WindowManagementServiceResponse(Window window)
        {
            Window = window;
        }
        #endregion

        #region Data
        /// <summary>
        /// Gets the <see cref="Window"/> that has been shown.
        /// </summary>
        public Window Window { get; }
        /// <summary>
        /// Gets the result.
        /// </summary>
        public bool? Result { get; }
        #endregion
    }
}
