// Stands in for WixToolset.Dtf.WindowsInstaller: the msi.dll entry points that Database and Record call.
using System.Runtime.InteropServices;

namespace WixToolset.Dtf.WindowsInstaller;

internal static class NativeMethods
{
    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern uint MsiOpenDatabase(string databasePath, IntPtr persist, out IntPtr handle);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern uint MsiDatabaseOpenView(IntPtr database, string query, out IntPtr view);

    [DllImport("msi.dll")]
    internal static extern uint MsiViewExecute(IntPtr view, IntPtr record);

    [DllImport("msi.dll")]
    internal static extern uint MsiViewClose(IntPtr view);

    [DllImport("msi.dll")]
    internal static extern uint MsiDatabaseCommit(IntPtr database);

    [DllImport("msi.dll")]
    internal static extern IntPtr MsiCreateRecord(uint fieldCount);

    [DllImport("msi.dll", CharSet = CharSet.Unicode)]
    internal static extern uint MsiRecordSetString(IntPtr record, uint field, string value);

    [DllImport("msi.dll")]
    internal static extern uint MsiRecordSetInteger(IntPtr record, uint field, int value);

    [DllImport("msi.dll")]
    internal static extern uint MsiCloseHandle(IntPtr handle);

    internal static void Check(uint error, string what)
    {
        // Any non-zero code becomes a plain InstallerException here, while Dtf maps some codes to
        // subclasses such as BadQuerySyntaxException or InvalidHandleException.
        if (error != 0)
        {
            throw new InstallerException($"{what} failed with Windows Installer error {error}.");
        }
    }
}
