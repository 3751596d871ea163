/*
 * Links a ScanArpEF record to a VulnerabilitiesCveRecordEF. Both keys are nullable, so a row may
 * hold only one side of the link.
 */
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Entities.Models.Vulnerabilities;

namespace Pelbefen.DataAccess.Entities.Models;

public class ScanARPRelationEF : HorizonEntityBase
{
    public Guid? ScanARPId { get; set; }
    public Guid? VulnerabilitiesCveRecordId { get; set; }

    public ScanArpEF? ScanARP { get; set; }
    public VulnerabilitiesCveRecordEF? VulnerabilitiesCveRecord { get; set; }
}
