/*
 * Application settings base that pulls in values saved under an earlier application version the
 * first time an instance finds no stored location, then records the directory of the current
 * per-user config file.
 */
using System.Configuration;
using System.IO;

namespace Gazette.Configuration
{
    public class AutoUpgradeApplicationSettingsBase : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string SettingsFileLocation
        {
            get => this["SettingsFileLocation"] as string;
            set => this["SettingsFileLocation"] = value;
        }

        public AutoUpgradeApplicationSettingsBase() : base()
        {
            // An empty SettingsFileLocation means this user config holds no saved value yet, so
            // Upgrade runs. Assigning the location only changes the in-memory value, and
            // ApplicationSettingsBase keeps it only after Save.
            if (string.IsNullOrEmpty(SettingsFileLocation))
            {
                Upgrade();
            }
            SettingsFileLocation = Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
        }

        public AutoUpgradeApplicationSettingsBase(string settingsKey) : base(settingsKey)
        {
            if (string.IsNullOrEmpty(SettingsFileLocation))
            {
                Upgrade();
            }
            SettingsFileLocation = Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
        }
    }
}
