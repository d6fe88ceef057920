/*
 * Finds or creates a window for a WindowManagementServiceRequest, sets it up, and may show it,
 * show it modally or close it. The window is the request's own instance, or one created by type
 * name from a given assembly, an assembly loaded by name, or the entry assembly. Failing those,
 * the window hosting AssociatedObject is used. A data context is resolved the same way, then the
 * size, position, state, style, visibility and dialog result that are set are applied before the
 * action runs. Other request types, or no window at all, give null.
 */
using System;
using System.Windows;

namespace Gazette.Windows.Interactivity
{
    public sealed class WindowManagementService : InteractionService
    {
        #region Interactivity/InteractionService override
        /// <summary>
        /// Execute the interaction service request.
        /// </summary>
        /// <param name="request">The <see cref="IInteractionServiceRequest"/> which holds the data for the interaction service.</param>
        /// <returns>The result of executing the interaction service request.</returns>
        protected internal override IInteractionServiceResponse Execute(IInteractionServiceRequest request)
        {
            if (request is WindowManagementServiceRequest wmsr)
            {
                // Sort out the window instance
                Window window = wmsr.Window;
                System.Reflection.Assembly windowAssembly = wmsr.WindowAssembly;
                // An Assembly instance wins over an assembly name; Assembly.Load throws, rather
                // than returning null, when the name cannot be resolved.
                if (windowAssembly is null && wmsr.WindowAssemblyName is not null)
                {
                    windowAssembly = System.Reflection.Assembly.Load(wmsr.WindowAssemblyName);
                }
                if (windowAssembly is null)
                {
                    // GetEntryAssembly may return null, so the creation step below checks again.
                    windowAssembly = System.Reflection.Assembly.GetEntryAssembly();
                }
                if (window is null &&
                    windowAssembly is not null &&
                    wmsr.WindowTypeName is not null)
                {
                    // CreateInstance needs the full type name and a public parameterless
                    // constructor; it returns null when the type is not found, and the as-cast
                    // gives null when the type is not a Window.
                    window = windowAssembly.CreateInstance(wmsr.WindowTypeName) as Window;
                }

                // Sort out the owner of the window instance
                if (window is not null)
                {
                    // A new window is owned by the window hosting this behavior, or by the main
                    // window when that host is not inside one. That window itself keeps its owner.
                    Window topLevelWindow = Window.GetWindow(AssociatedObject);
                    if (topLevelWindow is null) { topLevelWindow = Application.Current.MainWindow; }
                    // A window that is its own host is left alone, because WPF rejects setting a
                    // window as its own Owner.
                    if (topLevelWindow != window) { window.Owner = topLevelWindow; }
                }
                else
                {
                    // With no window from the request, the service acts on the window hosting
                    // AssociatedObject, for example to close it.
                    window = Window.GetWindow(AssociatedObject);
                }

                // Sort out the data context instance
                if (window is not null)
                {
                    System.Reflection.Assembly dataContextAssembly = wmsr.DataContextAssembly;
                    if (dataContextAssembly is null && wmsr.DataContextAssemblyName is not null)
                    {
                        dataContextAssembly = System.Reflection.Assembly.Load(wmsr.DataContextAssemblyName);
                    }
                    if (dataContextAssembly is null)
                    {
                        dataContextAssembly = System.Reflection.Assembly.GetEntryAssembly();
                    }
                    object dataContext = wmsr.DataContext;
                    // A DataContext instance wins over a type name; the created object is assigned
                    // without any type check.
                    if (dataContext is null &&
                        dataContextAssembly is not null &&
                        wmsr.DataContextTypeName is not null)
                    {
                        dataContext = dataContextAssembly.CreateInstance(wmsr.DataContextTypeName);
                    }
                    if (dataContext is not null)
                    {
                        window.DataContext = dataContext;
                    }
                }

                // Assign any further properties to the window instance
                if (window is not null)
                {
                    if (wmsr.Left.HasValue) { window.Left = wmsr.Left.Value; }
                    if (wmsr.Top.HasValue) { window.Top = wmsr.Top.Value; }
                    if (wmsr.Width.HasValue) { window.Width = wmsr.Width.Value; }
                    if (wmsr.Height.HasValue) { window.Height = wmsr.Height.Value; }
                    if (wmsr.WindowState.HasValue) { window.WindowState = wmsr.WindowState.Value; }
                    if (wmsr.WindowStyle.HasValue) { window.WindowStyle = wmsr.WindowStyle.Value; }
                    if (wmsr.Visibility.HasValue) { window.Visibility = wmsr.Visibility.Value; }
                    // WPF throws when DialogResult is set on a window that was not opened with
                    // ShowDialog; on a modal window it closes the window.
                    if (wmsr.DialogResult.HasValue) { window.DialogResult = wmsr.DialogResult; }

                    // Execute any actions on the window instance
                    if (wmsr.Action.HasValue)
                        switch (wmsr.Action)
                        {
                            case WindowManagementAction.Show:
                                window.Show();
                                break;
                            case WindowManagementAction.ShowDialog:
                                // ShowDialog blocks until the window closes and its result goes
                                // into the response; the other actions fall through to a response
                                // without a result.
                                return new WindowManagementServiceResponse(window, window.ShowDialog());
                            case WindowManagementAction.Close:
                                window.Close();
                                break;
                        }
                    return new WindowManagementServiceResponse(window);
                }
            }
            
            return null;
        }
        #endregion
    }
}
