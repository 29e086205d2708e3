// Does InstallUtil's part and no more: hands the installer an install context whose
// "assemblypath" is the full path of the first argument, then calls Install.
using System.Collections;
using System.Configuration.Install;
using System.IO;

class InstallUtil
{
    static void Main(string[] args)
    {
        InstallerScript.InstallScript installer = new InstallerScript.InstallScript();
        installer.Context = new InstallContext();
        installer.Context.Parameters["assemblypath"] = Path.GetFullPath(args[0]);
        installer.Install(new Hashtable());
    }
}
