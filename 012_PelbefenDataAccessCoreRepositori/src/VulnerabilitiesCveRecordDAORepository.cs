/*
 * Reads CVE records on top of the shared CRUD base. The full table is handed, with the caller's
 * query, to the base overload. CVE identifiers can also be listed on their own, and a single
 * record's severity score is picked from its CVSS fields.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Entities.Models.Vulnerabilities;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
///     Vulnerabilities CVE Record Data Access Layer Data Access Object Repository class
/// </summary>
/// <remarks>
///     Created 20.04.2020
/// </remarks>
public class VulnerabilitiesCveRecordDAORepository : CRUDDAORepository<VulnerabilitiesCveRecord, VulnerabilitiesCveRecordEF>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="VulnerabilitiesCveRecordDAORepository"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    /// <remarks>
    /// Created 20.04.2020
    /// </remarks>
    public VulnerabilitiesCveRecordDAORepository(
        EntityContext context,
        IMapper mapper)
            : base(context, mapper)
    {
    }

    protected override DbSet<VulnerabilitiesCveRecordEF> GetEntityRepository()
    {
        return _context.VulnerabilitiesCveRecord;
    }

    public override Task<DataAccessResult<VulnerabilitiesCveRecord>> GetAllAsync(DataQuery? dataQuery)
    {
        IQueryable<VulnerabilitiesCveRecordEF> itemsEF = _context.VulnerabilitiesCveRecord;
        // No filter is applied here; the unfiltered set and the query go straight to the base
        // overload.
        return base.GetAllAsync(itemsEF, dataQuery);
    }

    public async Task<List<String>> GetAllCveId()
    {
        // Returns the CveId of every record, with no ordering applied.
        return await _context.VulnerabilitiesCveRecord.Select( x=> x.CveId).ToListAsync();
    }

    public async Task<double> GetScoreForCveRecord(Guid Id)
    {
        // Takes the first score present in the order CVSS 3.1, 3.0, 2, else 0: with 3.1 missing
        // and 3.0 at 7.5, the result is 7.5. An unknown Id also yields 0, the default double, so 0
        // does not tell a missing record from an unscored one.
        return await _context.VulnerabilitiesCveRecord.Where(x => x.Id == Id).Select(x => x.CvssV31Score != null ? x.CvssV31Score.Value : x.CvssV30Score != null ? x.CvssV30Score.Value :
        x.CvssV2Score != null ? x.CvssV2Score.Value: 0).FirstOrDefaultAsync();
    }
}
