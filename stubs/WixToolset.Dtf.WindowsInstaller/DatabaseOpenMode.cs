// Stands in for WixToolset.Dtf.WindowsInstaller.DatabaseOpenMode: the persist modes of MsiOpenDatabase.
namespace WixToolset.Dtf.WindowsInstaller;

public enum DatabaseOpenMode
{
    ReadOnly = 0,
    Transact = 1,
    Direct = 2,
    Create = 3,
    CreateDirect = 4,
}
