/*
 * Base for objects that attach to one DependencyObject and run hooks when they do. Attach first
 * detaches any current target, stores the new one in the read-only AssociatedObject property, then
 * calls OnAttached. Detach calls OnDetaching while the old target is still set, and only then
 * clears it. Each store also reaches OnAssociatedObjectChanged through the property callback, so
 * subclasses can react to either change. Deriving from Animatable makes instances freezable and
 * cloneable.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;

namespace Gazette.Windows.Interactivity
{
    public class AttachableObject : Animatable, IAttachedObject
    {
        /// <summary>
        /// Registered read-only so only Attach and Detach, through the key, can change the target;
        /// the change callback passes old and new values to OnAssociatedObjectChanged.
        /// </summary>
        private static readonly DependencyPropertyKey AssociatedObjectPropertyKey = DependencyProperty.RegisterReadOnly("AssociatedObject", typeof(DependencyObject), typeof(AttachableObject), new FrameworkPropertyMetadata(null, OnAssociatedObjectPropertyChanged));
        public static readonly DependencyProperty AssociatedObjectProperty = AssociatedObjectPropertyKey.DependencyProperty;

        #region IAttachedObject

        public DependencyObject AssociatedObject
        {
            get => (DependencyObject)GetValue(AssociatedObjectProperty);
            private set => SetValue(AssociatedObjectPropertyKey, value);
        }

        public void Attach(DependencyObject dependencyObject)
        {
            // In the designer, attaching is skipped entirely, so no hooks run there.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            // Attaching to the current target does nothing, so hooks never run twice; attaching to
            // null goes through Detach below and ends detached without calling OnAttached.
            if (Equals(AssociatedObject, dependencyObject))
            {
                return;
            }

            // Detaching first lets OnDetaching still see the old target before it is replaced.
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

        protected AttachableObject()
        {
        }

        /// <summary>
        /// Freezable cloning needs a new instance of the same runtime type;
        /// Activator.CreateInstance builds it from that type's public parameterless constructor.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }

        protected virtual void OnAssociatedObjectChanged(DependencyObject oldValue, DependencyObject newValue)
        {
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        #region function

        private static void OnAssociatedObjectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var own = (AttachableObject)d;

            if (own is not null)
            {
                own.OnAssociatedObjectChanged((DependencyObject)e.OldValue, (DependencyObject)e.NewValue);
            }
        }

        #endregion // function

    }
}
