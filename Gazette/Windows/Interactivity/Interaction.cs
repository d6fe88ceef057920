/*
 * Gives any DependencyObject a lazily created collection of service managers, kept in a read-only
 * attached property. The first GetServiceManagers call creates and stores the collection. The
 * change callback then attaches it, and through it each manager, to that object; clearing the
 * value detaches it.
 */
using System.Windows;

namespace Gazette.Windows.Interactivity
{
    public static class Interaction
    {
        /// <summary>
        /// Read-only, so only SetServiceManagers, through the key, can store a collection.
        /// </summary>
        private static readonly DependencyPropertyKey ServiceManagersPropertyKey = DependencyProperty.RegisterAttachedReadOnly("ServiceManagersInternal", typeof(InteractionServiceManagerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null, OnServiceManagersPropertyChanged));
        private static readonly DependencyProperty ServiceManagersProperty = ServiceManagersPropertyKey.DependencyProperty;

        public static InteractionServiceManagerCollection GetServiceManagers(DependencyObject dependencyObject)
        {
            var serviceManagers = (InteractionServiceManagerCollection)dependencyObject.GetValue(ServiceManagersProperty);


            // The first call per object creates and stores the collection; later calls return the
            // same instance, so every caller adds to the attached one.
            if (serviceManagers is null)
            {
                serviceManagers = new InteractionServiceManagerCollection();
                SetServiceManagers(dependencyObject, serviceManagers);
            }

            return serviceManagers;
        }

        private static void SetServiceManagers(DependencyObject dependencyObject, InteractionServiceManagerCollection serviceManagers)
        {
            dependencyObject.SetValue(ServiceManagersPropertyKey, serviceManagers);
        }

        private static void OnServiceManagersPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Attaches only on the first assignment from null and detaches only when the value is
            // cleared; swapping one collection for another triggers neither branch.
            if (e.OldValue is null && e.NewValue is not null)
            {
                ((InteractionServiceManagerCollection)e.NewValue).Attach(d);
            }

            if (e.OldValue != null && e.NewValue is null)
            {
                ((InteractionServiceManagerCollection)e.OldValue).Detach();
            }
        }
    }
}
