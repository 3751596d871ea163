/*
 * Scanned Windows user account entry that adds a nullable _Disallowed flag to the base element.
 */
#nullable enable

namespace Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

public class ScanWindowsUserAccountDto : ScanWindowsElementDto
{
    public bool? _Disallowed { get; set; }
}
