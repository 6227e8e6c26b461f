// Stand-in for the maker's ElredorEPLibrary configuration manager, which no registry serves:
// it reads the passwords that EPBatchFacility.xml holds, <Password key=".." user="..">..</Password>.
using System;
using System.Linq;
using System.Xml.Linq;

namespace ElredorEPLibrary {
    public class ConfigurationManager {
        public static ConfigurationManager Instance { get; } = new ConfigurationManager();

        private XDocument document;

        public void Initialize(string path) {
            document = XDocument.Load(path);
        }

        public string PasswordForKey(string key, string user) {
            XElement entry = document.Root.Elements("Password")
                .FirstOrDefault(e => (string)e.Attribute("key") == key && (string)e.Attribute("user") == user);
            if (entry == null) {
                throw new ArgumentException("No password for key '" + key + "'.");
            }
            return entry.Value;
        }
    }
}
