/*
 * The only named value, ViewOnly, is 0, the default of any field of this type.
 */
namespace Pelbefen.DataAccess.Entities.Models.Permissions;

public enum PermissionScope
{
    ViewOnly = 0
}
