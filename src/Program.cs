using System;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Configuration.Install;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;


namespace InstallerScript
{
    class Program
    {
        /// <summary>
        /// Run on its own, the program only takes the registry and configuration path in Install1,
        /// never the installer's Install.
        /// </summary>
        static void Main(string[] args)
        {
            InstallScript s = new InstallScript();
            s.Install1();
        }
    }
    /// <summary>
    /// RunInstaller(true) lets setup custom actions and InstallUtil find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class InstallScript : Installer
    {
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver)
        {
            System.IO.File.WriteAllText(Path.Combine(Path.GetTempPath(), "PhoenixLog.txt"), "In Custom Action");
#if DEBUG
            int processId = Process.GetCurrentProcess().Id;
            string message = string.Format("Please attach the debugger "
                    + "(elevated on Vista or Win 7) to process [{0}].", processId);
            MessageBox.Show(message, "Debug");
#endif

            String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            String exe = Path.Combine(path, "PhoenixRS.exe");
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(exe);
            try
            {
                // The base installers run first, so the protection step comes after them.
                base.Install(stateSaver);

                // The "assemblypath" parameter comes from the install context, and
                // OpenExeConfiguration opens the .config file that sits beside that executable.
                Configuration exeConfig = ConfigurationManager.OpenExeConfiguration(Context.Parameters["assemblypath"]);
                ConfigurationSection conSection = exeConfig.GetSection("connectionStrings");
                // Protecting only when not yet protected keeps repeat installs from rewriting the
                // file.
                if (!conSection.SectionInformation.IsProtected)
                {
                    // This provider uses Windows DPAPI, so the section can be read back only where
                    // it was encrypted.
                    conSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    exeConfig.Save();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                throw;
            }
        }

        public void Install1()
        {
            try
            {
                Microsoft.Win32.RegistryKey rs = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Torvemex\PhoenixRS", true);
                // FirstRun is written only when the key is newly created, and an existing key
                // keeps its values.
                if (rs == null)
                {
                    rs = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Torvemex\PhoenixRS");
                    rs.SetValue("FirstRun", 1, Microsoft.Win32.RegistryValueKind.DWord);
                }
                rs.Close();

                String path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                String exe = Path.Combine(path, "PhoenixRS.exe");
                System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(exe);

                ConfigurationSection conSection = config.GetSection("connectionStrings");

                if(conSection.SectionInformation.IsProtected == false)
                {
                    conSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    config.Save();
                }

            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
