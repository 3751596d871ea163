/*
 * Entity for one CPE match belonging to a CVE record: the CPE 2.3 string, its vendor, product and
 * version parts, a version range and a vulnerable flag. A smaller field-only class carries a
 * subset of these values.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;


public class VulnerabilitiesCpeMatch : BaseModel
{
    public VulnerabilitiesCpeMatch()
    {
        Id = Guid.NewGuid();
    }

    // CPE23 Uri
    public string Cpe23Uri { get; set; }

    // vendor:product:version:update:edition:language:sw_edition:target_sw:target_hw:other
    // a:vendor:product:1.0.0:*:*:*:*:*:*:*
    public string Vendor { get; set; }

    public string Product { get; set; }
    public string Version { get; set; }
    /// <summary>
    /// Start bound is inclusive and end bound exclusive, as in CPE match data; either may be null
    /// when no bound is given.
    /// </summary>
    public string VersionStartIncluding { get; set; }
    public string VersionEndExcluding { get; set; }

    public bool Vulnerable { get; set; }


    public Guid VulnerabilitiesCveRecordId { get; set; }
    public VulnerabilitiesCveRecord VulnerabilitiesCveRecord { get; set; }
}

/// <summary>
/// Uses public fields rather than properties. CveId here is a Guid, unlike the string CveId on
/// VulnerabilitiesCveRecord.
/// </summary>
public sealed class VulnerabilitiesCpeMatchLite
{
    public Guid Id,
        CveId;

    public string Product,
        Version,
        StartInc,
        EndExc;
}
