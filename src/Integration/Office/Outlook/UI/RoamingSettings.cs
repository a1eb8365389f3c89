/*
 * Keeps a key/value settings object as JSON, prefixed with 18-, inside the v attribute of one XML
 * element in the string held by storage.Info. Each call rereads and reparses storage.Info, so
 * nothing is cached between calls, and set and del write the whole XML back. Each value is
 * JSON-encoded on its own before it goes into the object, so it is stored encoded twice and get
 * decodes it again.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.Xml;
using Newtonsoft.Json;

namespace Pellavan.Integration.Office.Outlook.UI
{
    [ComVisible(true)]
    public class RoamingSettings
    {
        /// <summary>
        /// Template holding an empty JSON object, used by set when storage has no usable data yet.
        /// </summary>
        private const string EmptyData = "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserConfiguration><Info version=\"Exchange.12\" /><Data><e k=\"18-ExtensionSettings\" v=\"18-{}\" /></Data></UserConfiguration>";

        Pellavan.MSO.App.Storage.IStorage storage = new Pellavan.Integration.Office.Outlook.Storage.SettingsStorage();

        private XmlNode GetDataNode(string info)
        {
            if (string.IsNullOrEmpty(info)) { return null; }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(info);

            XmlNode node = doc.DocumentElement.SelectSingleNode("/UserConfiguration/Data/e[@k='18-ExtensionSettings']");
            string txt = node.Attributes["v"].InnerText;
            // Only a v value starting with 18- counts. Otherwise null is returned, and set then
            // starts from EmptyData, replacing what storage held.
            if (txt.Substring(0,3) == "18-")
            {
                return node;
            }
            return null;
        }
        private XmlNode GetDataNode()
        {
            return GetDataNode(storage.Info);
        }
        private object GetJSON(XmlNode node)
        {
            string txt = node.Attributes["v"].InnerText;
            txt = txt.Substring(3);
            return JsonConvert.DeserializeObject<object>(txt);
        }
        private void SetJSON(XmlNode node, dynamic json)
        {
            string txt = JsonConvert.SerializeObject(json);
            txt = "18-" + txt;
            node.Attributes["v"].InnerText = txt;
        }
        public string get(string key)
        {
            if (key == null) { return null; }

            XmlNode node = GetDataNode();
            if (node == null) { return null; }
            dynamic json = GetJSON(node);

            // A missing key yields null, which is returned as is.
            string val = json[key];
            if (val != null) { val = JsonConvert.DeserializeObject<dynamic>(val); }
            return val;
        }
        public void set(string key, string val)
        {
            if (key == null) { return; }
            if (val == null)
            {
                del(key);
                return;
            }

            XmlNode node = GetDataNode();
            if (node == null) { node = GetDataNode(EmptyData); }
            dynamic json = GetJSON(node);
            
            // Example: set("a", "x") stores the JSON text "x", quotes included, under a, so v
            // becomes 18-{"a":"\"x\""}, and get("a") decodes it back to x.
            string jsonVal = JsonConvert.SerializeObject(val);
            json[key] = jsonVal;

            SetJSON(node, json);

            storage.Info = node.OwnerDocument.InnerXml;
        }
        public void del(string key)
        {
            if (key == null) { return; }

            XmlNode node = GetDataNode();
            if (node == null) { return; }
            dynamic json = GetJSON(node);

            // Removing an absent key changes nothing, but the XML is still written back to
            // storage.
            json.Remove(key);
            SetJSON(node, json);

            storage.Info = node.OwnerDocument.InnerXml;
        }
        /// <summary>
        /// set and del have already written the settings, so this only answers the callback.
        /// </summary>
        public void saveAsync(object cb)
        {
            ((dynamic)cb)(new OfficeResult());
        }
    }
}
