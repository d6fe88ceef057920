/*
 * Connects a client, taken from the attached element's data context, to a set of services attached
 * to the same element. The constructor creates the services collection and binds Client one way to
 * AssociatedObject.DataContext. Attaching the manager or changing the data context therefore moves
 * the ServiceRequested subscription to the new client. A request is answered by the first service
 * that handles it, unless another handler has already set a response. Attaching or detaching the
 * manager attaches or detaches its services.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Gazette.Windows.Interactivity
{
    /// <summary>
    /// Child elements written as XAML content are added to Services.
    /// </summary>
    [ContentProperty(nameof(Services))]
    public sealed class InteractionServiceManager : AttachableObject
    {
        /// <summary>
        /// Filled by the binding made in the constructor; its change callback moves the event
        /// subscription.
        /// </summary>
        public static DependencyProperty ClientProperty = DependencyProperty.Register("Client", typeof(IInteractionServiceClient), typeof(InteractionServiceManager), new PropertyMetadata(null, OnClientPropertyChanged));
        private static readonly DependencyPropertyKey ServicesPropertyKey = DependencyProperty.RegisterReadOnly("Services", typeof(InteractionServiceCollection), typeof(InteractionServiceManager), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty ServicesProperty = ServicesPropertyKey.DependencyProperty;

        public IInteractionServiceClient Client
        {
            get => (IInteractionServiceClient)GetValue(ClientProperty);
            set => SetValue(ClientProperty, value);
        }

        public InteractionServiceCollection Services
        {
            get { return (InteractionServiceCollection)GetValue(ServicesProperty); }
            private set { SetValue(ServicesPropertyKey, value); }
        }

        public InteractionServiceManager()
        {
            // Created once per manager and read-only, so services added in XAML always go into
            // this instance.
            Services = new InteractionServiceCollection();

            Binding binding = new Binding();
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            // AssociatedObject is a dependency property, so the binding follows it; Client changes
            // when the manager is attached and whenever the element's DataContext changes.
            binding.Path = new PropertyPath($"{nameof(AssociatedObject)}.{nameof(FrameworkElement.DataContext)}");
            BindingOperations.SetBinding(this, ClientProperty, binding);
        }

        protected override void OnAttached()
        {
            Services.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            Services.Detach();
        }

        #region functions

        private static void OnClientPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var own = (InteractionServiceManager)d;

            if (own is not null)
            {
                own.OnClientChanged((IInteractionServiceClient)e.OldValue, (IInteractionServiceClient)e.NewValue);
            }
        }

        private void OnClientChanged(IInteractionServiceClient oldValue, IInteractionServiceClient newValue)
        {
            // Unsubscribing the old client first stops a replaced data context from still reaching
            // this manager.
            if (oldValue is not null)
            {
                oldValue.ServiceRequested -= ClientOnServiceRequested;
            }

            if (newValue is not null)
            {
                newValue.ServiceRequested += ClientOnServiceRequested;
            }
        }

        private void ClientOnServiceRequested(object sender, InteractionServiceRequestedEventArgs e)
        {
            // A response set by an earlier handler is kept, so when several managers share one
            // client, the first to answer wins.
            if (e.Response is null)
            {
                e.Response = Services.Execute(e.Request);
            }
        }

        #endregion // functions

    }
}
