using Microsoft.Win32;
using Pellavan.MSO.App.Storage;

namespace Pellavan.Integration.Office.Outlook.Storage
{
    /// <summary>
    /// Keeps the settings document as one string value under a key of the current user's registry.
    /// </summary>
    public class SettingsStorage : IStorage
    {
        private const string DefaultKey = @"Software\Pellavan\MSO\Settings";
        private const string InfoValue = "Info";

        private string _Key = DefaultKey;

        /// <summary>
        /// Null when nothing is stored yet.
        /// </summary>
        public string Info
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(_Key))
                {
                    return key == null ? null : key.GetValue(InfoValue) as string;
                }
            }
            set
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_Key))
                {
                    key.SetValue(InfoValue, value);
                }
            }
        }

        public void SetKey(string key)
        {
            _Key = key;
        }
    }
}
