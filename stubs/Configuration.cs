// Stand-in for Windows' System.Configuration, as Mono cannot protect a configuration section:
// only the members Program.cs calls, encrypting with ProtectedData in Windows' form.
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace System.Configuration
{
    public static class ConfigurationManager
    {
        public static Configuration OpenExeConfiguration(string exePath)
        {
            if (!File.Exists(exePath))
            {
                throw new ArgumentException("The parameter 'exePath' is invalid.", "exePath");
            }
            return new Configuration(exePath + ".config");
        }
    }

    public class Configuration
    {
        private readonly string filePath;
        private readonly XDocument document;

        internal Configuration(string filePath)
        {
            this.filePath = filePath;
            document = File.Exists(filePath) ? XDocument.Load(filePath) : new XDocument(new XElement("configuration"));
        }

        public ConfigurationSection GetSection(string sectionName)
        {
            XElement element = document.Root.Element(sectionName);
            // A missing section is created and added here, whereas the real GetSection returns
            // null for a section that does not exist.
            if (element == null)
            {
                element = new XElement(sectionName);
                document.Root.Add(element);
            }
            return new ConfigurationSection { SectionInformation = new SectionInformation(element) };
        }

        public void Save()
        {
            document.Save(filePath);
        }
    }

    public class ConfigurationSection
    {
        public SectionInformation SectionInformation { get; internal set; }
    }

    public class SectionInformation
    {
        private readonly XElement element;

        internal SectionInformation(XElement element)
        {
            this.element = element;
        }

        public bool IsProtected
        {
            get { return element.Attribute("configProtectionProvider") != null; }
        }

        public void ProtectSection(string protectionProvider)
        {
            byte[] clearXml = Encoding.UTF8.GetBytes(element.ToString(SaveOptions.DisableFormatting));
            byte[] cipher = ProtectedData.Protect(clearXml, null, DataProtectionScope.CurrentUser);
            element.ReplaceAll(new XAttribute("configProtectionProvider", protectionProvider),
                new XElement("EncryptedData", new XElement("CipherData",
                    new XElement("CipherValue", Convert.ToBase64String(cipher)))));
        }
    }
}
