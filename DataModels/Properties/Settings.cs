namespace LORNETEC.Core.DataModels
{
    using global::System.Configuration;

    /// <summary>
    /// Application-scoped settings: the six output labels and the output order, read from the
    /// program's .config, with these defaults where it names none. Position n of LedOrder drives
    /// output kind LedOrder[n]: 0 strobe, 1 LED, 2 to 5 the GPIO pin with that number.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Strobe")]
        public string Led1Label
        {
            get
            {
                return ((string)(this["Led1Label"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("LED")]
        public string Led2Label
        {
            get
            {
                return ((string)(this["Led2Label"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("GPIO 2")]
        public string Led3Label
        {
            get
            {
                return ((string)(this["Led3Label"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("GPIO 3")]
        public string Led4Label
        {
            get
            {
                return ((string)(this["Led4Label"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("GPIO 4")]
        public string Led5Label
        {
            get
            {
                return ((string)(this["Led5Label"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("GPIO 5")]
        public string Led6Label
        {
            get
            {
                return ((string)(this["Led6Label"]));
            }
        }

        /// <summary>
        /// Six comma-separated output kinds, one for each switch position.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0,1,2,3,4,5")]
        public string LedOrder
        {
            get
            {
                return ((string)(this["LedOrder"]));
            }
        }
    }
}
