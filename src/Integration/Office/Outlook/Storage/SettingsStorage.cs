using System.Text;
using Microsoft.Win32;
using Pellavan.MSO.App.Storage;

namespace Pellavan.Integration.Office.Outlook.Storage
{
    /// <summary>
    /// Keeps the settings document under a key of the current user's registry, as UTF-8 bytes: they
    /// come back unchanged where a string value would not (Mono's registry files unescape the
    /// document's entities).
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
                    var bytes = key == null ? null : key.GetValue(InfoValue) as byte[];
                    return bytes == null ? null : Encoding.UTF8.GetString(bytes);
                }
            }
            set
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(_Key))
                {
                    key.SetValue(InfoValue, Encoding.UTF8.GetBytes(value), RegistryValueKind.Binary);
                }
            }
        }

        public void SetKey(string key)
        {
            _Key = key;
        }
    }
}
