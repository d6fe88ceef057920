/*
 * Builds the top-level bound state. It copies the six output labels and the comma-separated output
 * order from the settings, starts the native library, and creates one Device for each camera the
 * library reports, all sharing one order array. Devices and SelectedDevice expose that list and
 * the current choice for binding. Disposal, explicit or through the finalizer, ends in
 * MvUsbCam_Fini.
 */
namespace LORNETEC.Core.DataModels
{
    using global::System;
    using global::System.Collections.ObjectModel;
    using global::System.Linq;
    using global::System.Runtime.ExceptionServices;
    
    public class MainDataModel : global::Gazette.ComponentModel.BindableBase, IDisposable
    {
        private string _led1Label;
        
        private string _led2Label;
        
        private string _led3Label;
        
        private string _led4Label;
        
        private string _led5Label;
        
        private string _led6Label;
        
        private int[] _ledOrder;
        
        private ObservableCollection<Device> _devices;
        
        private Device _selectedDevice;

        /// <summary>
        /// Reads the labels and the order from the settings, starts the library and lists one
        /// device for each connected camera.
        /// </summary>
        public unsafe MainDataModel()
        {
            var settings = Settings.Default;
            this._led1Label = settings.Led1Label;
            this._led2Label = settings.Led2Label;
            this._led3Label = settings.Led3Label;
            this._led4Label = settings.Led4Label;
            this._led5Label = settings.Led5Label;
            this._led6Label = settings.Led6Label;
            // int.Parse accepts surrounding spaces, so "2, 0, 1, 3, 4, 5" gives [2,0,1,3,4,5]. An
            // empty or non-numeric piece throws FormatException before the library is started.
            this._ledOrder = settings.LedOrder.Split(',').Select(int.Parse).ToArray();

            // Init comes before every other native call made here, including the count below and
            // each Device's name lookup.
            global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_Init());
            uint count = 0;
            // The library writes the count through a pointer to the local. If it reports 0, the
            // loop adds nothing and Devices stays empty.
            global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_GetDeviceCount(&count));
            this._devices = new ObservableCollection<Device>();
            for (uint id = 0; id < count; id++)
            {
                // Ids are the loop positions 0 to count-1, and each Device receives the same
                // _ledOrder reference, not a copy.
                this._devices.Add(new Device(id, this._ledOrder));
            }
        }

        public string Led1Label
        {
            get
            {
                return this._led1Label;
            }
        }
        
        public string Led2Label
        {
            get
            {
                return this._led2Label;
            }
        }
        
        public string Led3Label
        {
            get
            {
                return this._led3Label;
            }
        }
        
        public string Led4Label
        {
            get
            {
                return this._led4Label;
            }
        }
        
        public string Led5Label
        {
            get
            {
                return this._led5Label;
            }
        }
        
        public string Led6Label
        {
            get
            {
                return this._led6Label;
            }
        }

        public ObservableCollection<Device> Devices
        {
            get
            {
                return this._devices;
            }
        }
        
        public Device SelectedDevice
        {
            get
            {
                return this._selectedDevice;
            }
            set
            {
                // The change result is discarded: selecting a device only stores the choice and
                // sends nothing to the hardware.
                _ = this.SetProperty(ref this._selectedDevice, value, "SelectedDevice");
                global::System.GC.KeepAlive(this);
            }
        }

        private void Destroy()
        {
            ReleaseUnmanaged();
        }

        private void ReleaseUnmanaged()
        {
            // Shuts the native library down. Dispose() reaches this through Destroy, and the
            // finalizer reaches it through Dispose(false).
            global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_Fini());
            global::System.GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
            else
            {
                ReleaseUnmanaged();
            }
        }

        ~MainDataModel()
        {
            // Runs only if Dispose() was not called, since Dispose suppresses finalization.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization keeps the finalizer from reaching MvUsbCam_Fini a second
            // time after explicit disposal.
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    }
}
