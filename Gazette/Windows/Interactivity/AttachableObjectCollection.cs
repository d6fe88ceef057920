/*
 * Collection of attachable objects that is itself attached and passes its target on to each
 * member. In OnAttached every current element is attached to AssociatedObject, and the collection
 * starts listening to its own change notifications. From then on, added items are attached and
 * removed items detached as the contents change. OnDetaching stops listening before detaching each
 * element, so edits made after that leave items alone. Attach, Detach and the read-only
 * AssociatedObject follow the same order and rules as AttachableObject.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using Microsoft.Xaml.Behaviors;

namespace Gazette.Windows.Interactivity
{
    public class AttachableObjectCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject, IAttachedObject
    {
        /// <summary>
        /// The read-only key keeps the target settable only through Attach and Detach.
        /// </summary>
        private static readonly DependencyPropertyKey AssociatedObjectPropertyKey = DependencyProperty.RegisterReadOnly("AssociatedObject", typeof(DependencyObject), typeof(AttachableObjectCollection<T>), new FrameworkPropertyMetadata(null, OnAssociatedObjectPropertyChanged));
        public static readonly DependencyProperty AssociatedObjectProperty = AssociatedObjectPropertyKey.DependencyProperty;

        #region IAttachedObject

        public DependencyObject AssociatedObject
        {
            get => (DependencyObject)GetValue(AssociatedObjectProperty);
            private set => SetValue(AssociatedObjectPropertyKey, value);
        }

        public void Attach(DependencyObject dependencyObject)
        {
            // Designer mode skips attaching, so the elements are never attached there either.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Attaching to the same target twice is a no-op; attaching to null leaves the
            // collection detached.
            if (Equals(AssociatedObject, dependencyObject))
            {
                return;
            }

            // Detaching before storing the new target detaches every element from the old target
            // first.
            Detach();

            AssociatedObject = dependencyObject;

            if (AssociatedObject is not null)
            {
                OnAttached();
            }
        }

        public void Detach()
        {
            if (AssociatedObject is null)
            {
                return;
            }

            OnDetaching();

            AssociatedObject = null;
        }

        #endregion // IAttachedObject

        protected AttachableObjectCollection()
        {
        }

        protected virtual void OnAssociatedObjectChanged(DependencyObject oldValue, DependencyObject newValue)
        {
        }

        protected virtual void OnAttached()
        {
            // Elements present before attaching are handled here; later ones reach
            // OnCollectionChanged.
            foreach (var element in this)
            {
                element.Attach(AssociatedObject);
            }

            // FreezableCollection<T> implements INotifyCollectionChanged, so this subscription is
            // how items added later follow the collection's target.
            if (this is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged += OnCollectionChanged;
            }
        }

        protected virtual void OnDetaching()
        {
            // Unsubscribing before the loop means edits made after detaching no longer attach
            // items to a target that is gone.
            if (this is INotifyCollectionChanged collection)
            {
                collection.CollectionChanged -= OnCollectionChanged;
            }

            foreach (var element in this)
            {
                element.Detach();
            }
        }

        #region function

        private static void OnAssociatedObjectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var own = (AttachableObjectCollection<T>)d;

            if (own is not null)
            {
                own.OnAssociatedObjectChanged((DependencyObject)e.OldValue, (DependencyObject)e.NewValue);
            }
        }

        /// <summary>
        /// Keeps membership and attachment in step while attached. For example, adding one item
        /// raises Add with that item in NewItems, which is then attached to AssociatedObject;
        /// removing it raises Remove, and it is detached.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IAttachedObject element in e.NewItems)
                    {
                        element.Attach(AssociatedObject);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (IAttachedObject element in e.OldItems)
                    {
                        element.Detach();
                    }
                    break;
                // A replaced slot detaches the old item before attaching the new one.
                case NotifyCollectionChangedAction.Replace:
                    foreach (IAttachedObject element in e.OldItems)
                    {
                        element.Detach();
                    }
                    foreach (IAttachedObject element in e.NewItems)
                    {
                        element.Attach(AssociatedObject);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Only items the event lists in OldItems are detached; when a Reset carries
                    // none, nothing is detached here.
                    if (e.OldItems is not null)
                    {
                        foreach (IAttachedObject element in e.OldItems)
                        {
                            element.Detach();
                        }
                    }
                    break;
                // A move changes only position, so attachment stays as it is.
                case NotifyCollectionChangedAction.Move:
                    break;
            }
        }

        #endregion // function

    }
}
