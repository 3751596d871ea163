// Stands in for WixToolset.Dtf.WindowsInstaller.InstallerException: an error returned by msi.dll.
namespace WixToolset.Dtf.WindowsInstaller;

public class InstallerException : Exception
{
    public InstallerException(string message) : base(message)
    {
    }
}
