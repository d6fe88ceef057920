using System;
using System.Windows;

namespace CameraLights
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposing the model shuts the camera library down.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            ((IDisposable)DataContext).Dispose();
            base.OnClosed(e);
        }
    }
}
