// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which the package registry here does not
// serve. It holds only the members that Gazette calls: behaviours and trigger actions that attach
// to one element, the per-element collections of Interaction.GetBehaviors and GetTriggers, and the
// triggers (TriggerBase, EventTrigger) that invoke their actions when an element's event is raised.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    /// <summary>
    /// Base of everything that attaches to one element: Attach sets AssociatedObject and calls
    /// OnAttached, Detach calls OnDetaching and clears it.
    /// </summary>
    public abstract class AttachedObject : DependencyObject, IAttachedObject
    {
        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            Detach();
            AssociatedObject = dependencyObject;
            if (dependencyObject != null)
            {
                OnAttached();
            }
        }

        public void Detach()
        {
            if (AssociatedObject != null)
            {
                OnDetaching();
                AssociatedObject = null;
            }
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }

    public abstract class Behavior : AttachedObject
    {
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// Called by the trigger that holds it, with the trigger's parameter.
    /// </summary>
    public abstract class TriggerAction : AttachedObject
    {
        protected internal abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>
    /// Its actions attach to the element that it attaches to, and run in order when it is invoked.
    /// </summary>
    [ContentProperty(nameof(Actions))]
    public abstract class TriggerBase : AttachedObject
    {
        public AttachableCollection<TriggerAction> Actions { get; } = new AttachableCollection<TriggerAction>(null);

        protected override void OnAttached()
        {
            Actions.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            Actions.Attach(null);
        }

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.Invoke(parameter);
            }
        }
    }

    /// <summary>
    /// Invokes its actions with the event's args each time the element raises the event named
    /// EventName.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        private EventInfo _event;

        private Delegate _handler;

        public string EventName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            _event = AssociatedObject.GetType().GetEvent(EventName);
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this,
                typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            _event.RemoveEventHandler(AssociatedObject, _handler);
            base.OnDetaching();
        }

        private void OnEvent(object sender, EventArgs e)
        {
            InvokeActions(e);
        }
    }

    /// <summary>
    /// Items that attach to the collection's element: an added item attaches to it, a removed one
    /// detaches, and attaching the collection to another element (or null) moves every item.
    /// </summary>
    public sealed class AttachableCollection<T> : Collection<T> where T : IAttachedObject
    {
        private DependencyObject _owner;

        internal AttachableCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        internal void Attach(DependencyObject owner)
        {
            _owner = owner;
            foreach (var item in this)
            {
                item.Attach(owner);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }

        protected override void SetItem(int index, T item)
        {
            this[index].Detach();
            base.SetItem(index, item);
            item.Attach(_owner);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Detach();
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                item.Detach();
            }
            base.ClearItems();
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached(
            "ShadowBehaviors", typeof(AttachableCollection<Behavior>), typeof(Interaction));

        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(AttachableCollection<TriggerBase>), typeof(Interaction));

        public static AttachableCollection<Behavior> GetBehaviors(DependencyObject obj) => Get<Behavior>(obj, BehaviorsProperty);

        public static AttachableCollection<TriggerBase> GetTriggers(DependencyObject obj) => Get<TriggerBase>(obj, TriggersProperty);

        private static AttachableCollection<T> Get<T>(DependencyObject obj, DependencyProperty property) where T : IAttachedObject
        {
            var items = (AttachableCollection<T>)obj.GetValue(property);
            if (items == null)
            {
                items = new AttachableCollection<T>(obj);
                obj.SetValue(property, items);
            }
            return items;
        }
    }
}
