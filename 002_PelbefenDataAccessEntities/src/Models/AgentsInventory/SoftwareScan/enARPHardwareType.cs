/*
 * Enum with no named members, so every value, 0 included, is unnamed.
 */
namespace Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;

public enum enARPHardwareType
{
}
