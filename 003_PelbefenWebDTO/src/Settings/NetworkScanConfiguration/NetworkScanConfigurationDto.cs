/*
 * Pure data: the networks to scan, listed by their Ids, an on/off flag, and an optional schedule,
 * given both as an Id and as its definition.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;

namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;

/// <summary>
/// Which networks are scanned, and on which schedule.
/// </summary>
public class NetworkScanConfigurationDto : BaseDto
{
    public Guid Id { get; set; }
    /// <summary>
    /// Has no initializer, so it stays null until a caller or deserializer sets it.
    /// </summary>
    public List<NetworkToScanDto> NetworksToScan { get; set; }
    public bool IsActive { get; set; }
    public Guid? TaskSchedulerDefinitionId { get; set; }
    public TaskSchedulerDefinitionDto? TaskSchedulerDefinition { get; set; }
}
