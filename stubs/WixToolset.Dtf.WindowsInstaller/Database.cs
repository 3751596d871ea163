// Stands in for WixToolset.Dtf.WindowsInstaller.Database: opens an installer database through msi.dll, runs SQL on it and commits.
namespace WixToolset.Dtf.WindowsInstaller;

public class Database : IDisposable
{
    private IntPtr handle;

    public Database(string filePath, DatabaseOpenMode mode)
    {
        NativeMethods.Check(NativeMethods.MsiOpenDatabase(filePath, (IntPtr)(int)mode, out handle), "MsiOpenDatabase");
    }

    public void Execute(string sql, params Record[] records)
    {
        NativeMethods.Check(NativeMethods.MsiDatabaseOpenView(handle, sql, out var view), "MsiDatabaseOpenView");
        try
        {
            var record = records != null && records.Length > 0 ? records[0].Handle : IntPtr.Zero;
            NativeMethods.Check(NativeMethods.MsiViewExecute(view, record), "MsiViewExecute");
            NativeMethods.MsiViewClose(view);
        }
        finally
        {
            NativeMethods.MsiCloseHandle(view);
        }
    }

    public void Commit()
    {
        NativeMethods.Check(NativeMethods.MsiDatabaseCommit(handle), "MsiDatabaseCommit");
    }

    public void Dispose()
    {
        if (handle != IntPtr.Zero)
        {
            NativeMethods.MsiCloseHandle(handle);
            handle = IntPtr.Zero;
        }
    }
}
