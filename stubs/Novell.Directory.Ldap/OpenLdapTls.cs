// Part of the stand-in for Novell.Directory.Ldap (not served): on Linux/macOS System.DirectoryServices.Protocols
// runs on OpenLDAP, which cannot call a .NET certificate callback, so a connection that accepts any server
// certificate is created while OpenLDAP's default says "never require a certificate" (then the default is restored).
using System.Runtime.InteropServices;

namespace Novell.Directory.Ldap;

internal static class OpenLdapTls
{
    private const int LdapOptXTlsRequireCert = 0x6006;
    private const int LdapOptXTlsNever = 0;
    private static readonly string[] LibraryNames = { "libldap.so.2", "libldap-2.6.so.0", "libldap-2.5.so.0", "libldap-2.4.so.2", "libldap.dylib" };
    private static readonly object Gate = new();

    private delegate int SetIntOption(IntPtr ld, int option, ref int value);
    private delegate int GetIntOption(IntPtr ld, int option, out int value);

    internal static T WithoutCertificateCheck<T>(Func<T> create)
    {
        lock (Gate)
        {
            var library = LibraryNames.Select(n => NativeLibrary.TryLoad(n, out var h) ? h : IntPtr.Zero)
                .FirstOrDefault(h => h != IntPtr.Zero);
            if (library == IntPtr.Zero)
                throw new DllNotFoundException("OpenLDAP (libldap) was not found.");

            var get = Marshal.GetDelegateForFunctionPointer<GetIntOption>(NativeLibrary.GetExport(library, "ldap_get_option"));
            var set = Marshal.GetDelegateForFunctionPointer<SetIntOption>(NativeLibrary.GetExport(library, "ldap_set_option"));

            get(IntPtr.Zero, LdapOptXTlsRequireCert, out var previous);
            var never = LdapOptXTlsNever;
            set(IntPtr.Zero, LdapOptXTlsRequireCert, ref never);
            try
            {
                return create();
            }
            finally
            {
                set(IntPtr.Zero, LdapOptXTlsRequireCert, ref previous);
            }
        }
    }
}
