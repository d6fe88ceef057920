using System.Reflection;
using System.Windows;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// Describes which window to act on, how to build it and its data context, and what to do with
    /// it. Unset members are left alone.
    /// </summary>
    public sealed class WindowManagementServiceRequest : IInteractionServiceRequest
    {
        #region Window properties
        /// <summary>
        /// Gets or sets the <see cref="Assembly"/> instance of the window type.
        /// </summary>
        /// <remarks>
        /// <para>The <see cref="Assembly"/> type is located in the namespace <see cref="System.Reflection"/>.</para>
        /// </remarks>
        public Assembly WindowAssembly { get; set; }
        /// <summary>
        /// Gets or sets the name of the window <see cref="Assembly"/>.
        /// </summary>
        public string WindowAssemblyName { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="Window"/> instance.
        /// </summary>
        public Window Window { get; set; }
        /// <summary>
        /// Gets or sets the type name of the <see cref="Window"/>.
        /// </summary>
        public string WindowTypeName { get; set; }
        /// <summary>
        /// Gets or sets the <see cref="Assembly"/> instance of the data context type.
        /// </summary>
        /// <remarks>
        /// <para>The <see cref="Assembly"/> type is located in the namespace <see cref="System.Reflection"/>.</para>
        /// </remarks>
        public Assembly DataContextAssembly { get; set; }
        /// <summary>
        /// Gets or sets the name of the data context <see cref="Assembly"/>.
        /// </summary>
        public string DataContextAssemblyName { get; set; }
        /// <summary>
        /// Gets or sets the object to which the <see cref="Window"/> instance binds its class properties.
        /// </summary>
        public object DataContext { get; set; }
        /// <summary>
        /// Gets or sets the type name of the <see cref="DataContext"/>.
        /// </summary>
        public string DataContextTypeName { get; set; }

        /// <summary>
        /// Gets or sets the left position of the <see cref="Window"/> instance.
        /// </summary>
        public double? Left { get; set; }
        /// <summary>
        /// Gets or sets the top position of the <see cref="Window"/> instance.
        /// </summary>
        public double? Top { get; set; }
        /// <summary>
        /// Gets or sets the width of the <see cref="Window"/> instance.
        /// </summary>
        public double? Width { get; set; }
        /// <summary>
        /// Gets or sets the height of the <see cref="Window"/> instance.
        /// </summary>
        public double? Height { get; set; }
        /// <summary>
        /// Gets or sets the state of the <see cref="Window"/> instance.
        /// </summary>
        public WindowState? WindowState { get; set; }
        /// <summary>
        /// Gets or sets the style of the <see cref="Window"/> instance.
        /// </summary>
        public WindowStyle? WindowStyle { get; set; }
        /// <summary>
        /// Gets or sets the visibility of the <see cref="Window"/> instance.
        /// </summary>
        public Visibility? Visibility { get; set; }
        /// <summary>
        /// Gets or sets the dialog result of the <see cref="Window"/> instance.
        /// </summary>
        public bool? DialogResult { get; set; }
        #endregion

        #region Service properties
        /// <summary>
        /// Gets or sets the action to perform after the window instance has been
        /// obtained and has had all its properties sorted.
        /// </summary>
        public WindowManagementAction? Action { get; set; }
        #endregion
    }
}
