/*
 * Declares an enum with no members, so only its default value 0 exists.
 */
namespace Pelbefen.DataAccess.Entities.Models.Network;

public enum EnumNetworkHostStatus
{
}
