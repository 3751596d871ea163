/*
 * Module permissions are powers of two, so they can be combined bitwise, for example ServiceDesk |
 * Settings = 36.
 */
namespace Pelbefen.Web.Console.Helpers
{
  [Flags]
  public enum ModulePermission
  {
    AssetManagement = 1,
    CMDB = 2,
    ServiceDesk = 4,
    DocumentManagement = 8,
    MDM = 16,
    Settings = 32,
    Licenses = 64,
    WindowsAgent = 128,
  }
}
