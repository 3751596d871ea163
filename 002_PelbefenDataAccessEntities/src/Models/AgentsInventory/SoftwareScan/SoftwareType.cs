/*
 * Enum with one member, None = 0, the value an unset field takes.
 */
namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

public enum SoftwareType
{
    None = 0
}
