/*
 * Represents one connected camera for data binding and drives six of its hardware outputs. The
 * constructor stores the camera index and the output order shared by all devices, and reads the
 * camera's name through the native library. Setting a LedNState property stores the value and then
 * passes position N-1 to SetLedState, which uses _ledOrder to pick the strobe, LED or GPIO call
 * that receives the state. Every native status goes through NativeMethods.CheckStatus, so a
 * failing call surfaces as an ExternalException from the property setter.
 */
namespace LORNETEC.Core.DataModels
{
    using global::Gazette.ComponentModel;
    using global::System;
    using global::System.Runtime.ExceptionServices;
    
    public class Device : BindableBase, IDisposable
    {
        private uint _id;
        
        /// <summary>
        /// Maps a property position (0 for Led1State up to 5 for Led6State) to an output number.
        /// This is the same array MainDataModel parsed, shared by every Device, and it needs at
        /// least six entries or setting a later property throws IndexOutOfRangeException.
        /// </summary>
        private int[] _ledOrder;
        
        private string _name;
        
        private bool _led1State;
        
        private bool _led2State;
        
        private bool _led3State;

        private bool _led4State;
        
        private bool _led5State;
        
        private bool _led6State;

        /// <summary>
        /// Keeps the id and the shared output order, and reads the camera's name from the library.
        /// </summary>
        public unsafe Device(uint id, int[] ledOrder)
        {
            this._id = id;
            this._ledOrder = ledOrder;
            // 256-byte stack buffer that the native library writes the name into; the first byte
            // is zeroed so the buffer is a terminated string even before the call.
            sbyte* name = stackalloc sbyte[256];
            name[0] = 0;
            global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_GetDeviceName(id, name));
            // new string(sbyte*) copies bytes up to the first zero byte, so the name outlives the
            // stack buffer.
            this._name = new string(name);
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }
        
        public bool Led1State
        {
            get
            {
                return this._led1State;
            }
            set
            {
                // SetLedState runs only when SetProperty returns true. Here and in the five
                // setters below, the position passed is the property number minus one, not the
                // hardware output; _ledOrder decides that.
                if (this.SetProperty(ref this._led1State, value, "Led1State"))
                {
                    this.SetLedState(0, this.Led1State);
                }
            }
        }
        
        public bool Led2State
        {
            get
            {
                return this._led2State;
            }
            set
            {
                if (this.SetProperty(ref this._led2State, value, "Led2State"))
                {
                    this.SetLedState(1, this.Led2State);
                }
            }
        }
        
        public bool Led3State
        {
            get
            {
                return this._led3State;
            }
            set
            {
                if (this.SetProperty(ref this._led3State, value, "Led3State"))
                {
                    this.SetLedState(2, this.Led3State);
                }
            }
        }
        
        public bool Led4State
        {
            get
            {
                return this._led4State;
            }
            set
            {
                if (this.SetProperty(ref this._led4State, value, "Led4State"))
                {
                    this.SetLedState(3, this.Led4State);
                }
            }
        }
        
        public bool Led5State
        {
            get
            {
                return this._led5State;
            }
            set
            {
                if (this.SetProperty(ref this._led5State, value, "Led5State"))
                {
                    this.SetLedState(4, this.Led5State);
                }
            }
        }
        
        public bool Led6State
        {
            get
            {
                return this._led6State;
            }
            set
            {
                if (this.SetProperty(ref this._led6State, value, "Led6State"))
                {
                    this.SetLedState(5, this.Led6State);
                }
            }
        }

        private void Destroy()
        {
            ReleaseUnmanaged();
        }

        private void ReleaseUnmanaged()
        {
        }
        
        private uint Id
        {
            get
            {
                return this._id;
            }
        }

        /// <summary>
        /// Translates a property position into a hardware output. For example, with LedOrder
        /// "2,0,1,3,4,5", setting Led1State to true gives index 0, then _ledOrder[0] = 2, and so
        /// MvUsbCam_SetGpio(Id, 2, 1).
        /// </summary>
        private void SetLedState(int index, bool state)
        {
            // An output number outside 0-5 matches no case, so no native call is made.
            switch (this._ledOrder[index])
            {
                case 0:
                {
                    global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_SetStrobeCtrl(this.Id, (state ? 1 : 0), 0));
                    break;
                }
                case 1:
                {
                    global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_SetLed(this.Id, (state ? 1u : 0u)));
                    break;
                }
                case 2:
                {
                    global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_SetGpio(this.Id, 2, (state ? 1 : 0)));
                    break;
                }
                case 3:
                {
                    global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_SetGpio(this.Id, 3, (state ? 1 : 0)));
                    break;
                }
                case 4:
                {
                    global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_SetGpio(this.Id, 4, (state ? 1 : 0)));
                    break;
                }
                case 5:
                {
                    global::NativeMethods.CheckStatus(global::NativeMethods.MvUsbCam_SetGpio(this.Id, 5, (state ? 1 : 0)));
                    break;
                }
            }
            // Keeps this instance reachable until the native call above has returned.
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

        public void Dispose()
        {
            Dispose(true);
            global::System.GC.SuppressFinalize(this);
            global::System.GC.KeepAlive(this);
        }
    }
}
