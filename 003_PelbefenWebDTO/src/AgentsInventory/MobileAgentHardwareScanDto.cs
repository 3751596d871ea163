using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// Hardware of a mobile device; RAM and InternalStorage are in bytes.
/// </summary>
public class MobileAgentHardwareScanDto : BaseDto
{
    public int? CPUCores { get; set; }
    public string CPUArchitecture { get; set; }
    public long? RAM { get; set; }
    public long? InternalStorage { get; set; }
}
