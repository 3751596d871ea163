// Stands in for WixToolset.Dtf.WindowsInstaller.Record: an msi.dll record whose fields bind the '?' parameters of a query.
namespace WixToolset.Dtf.WindowsInstaller;

public class Record : IDisposable
{
    internal IntPtr Handle { get; private set; }

    public Record(params object[] fields)
    {
        Handle = NativeMethods.MsiCreateRecord((uint)fields.Length);
        for (var i = 0; i < fields.Length; i++)
        {
            var field = (uint)(i + 1);
            if (fields[i] is int number)
            {
                NativeMethods.Check(NativeMethods.MsiRecordSetInteger(Handle, field, number), "MsiRecordSetInteger");
            }
            else
            {
                NativeMethods.Check(NativeMethods.MsiRecordSetString(Handle, field, fields[i]?.ToString()), "MsiRecordSetString");
            }
        }
    }

    public void Dispose()
    {
        if (Handle != IntPtr.Zero)
        {
            NativeMethods.MsiCloseHandle(Handle);
            Handle = IntPtr.Zero;
        }
    }
}
