using System;
using Pelbefen.DataAccess.Entities.Models.TaskScheduler;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Represents the configuration for a network scan operation.
/// </summary>
public partial class NetworkScanConfigurationEF : HorizonEntityBase
{
    /// <summary>
    /// The IP addresses or network ranges to be scanned.
    /// </summary>
    public string NetworksToScan
    {
        // One string holds every target, whether single addresses or ranges.
        get; set;
    }

    /// <summary>
    ///  Indicates whether the network scan configuration is currently active.
    /// </summary>
    public bool IsActive
    {
        get; set;
    }

    /// <summary>
    /// Reference identifier of the scheduler task, whaich is hearbeat time is determining the start time of the scanning.
    /// </summary>
    public Guid? TaskSchedulerDefinitionId
    {
        // Optional. With no scheduler task linked, this configuration has no start time.
        get; set;
    }

    /// <summary>
    /// The scheduler task object, which is hearbeat time is determining the start time of the scanning.
    /// </summary>
    public TaskSchedulerDefinitionEF TaskSchedulerDefinition
    {
        get; set;
    }
}
