/*
 * Counts of one application name under an optional ScanARPId. The vulnerability max score and
 * count start at zero unless they are set.
 */
using System;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

public class ARPApplicationCount : BaseModel
{
    public string ApplicationName { get; set; }
    public int Count { get; set; }
    public double VulnerabilitiesMaxScore { get; set; } = 0.0;
    public int VulnerabilitiesCount { get; set; } = 0;

    public Guid? ScanARPId { get; set; }
}
