/*
 * The only named value, Allow, is 0, the default of any field of this type.
 */
namespace Pelbefen.DataAccess.Entities.Models.Permissions;

public enum PermissionIntent
{
    Allow = 0
}
