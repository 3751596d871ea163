/*
 * Reads CPE match rows on top of the shared CRUD base, which works on the set that
 * GetEntityRepository returns. One query projects every row into a light record for bulk use. The
 * other query filters rows by product, and optionally by vendor, then loads each row's CVE record
 * and orders the rows by its publish date. It then maps them to domain objects through AutoMapper.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.VulnerabilitiesBase;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Entities.Models.Vulnerabilities;

namespace Pelbefen.DataAccess.Core.Repositories;

public class VulnerabilitiesCpeMatchDAORepository : CRUDDAORepository<VulnerabilitiesCpeMatch, VulnerabilitiesCpeMatchEF>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="VulnerabilitiesCpeMatchDAORepository"/> class.
    /// </summary>
    /// <param name="context">The context.</param>
    /// <param name="mapper">The mapper.</param>
    /// <remarks>
    /// Created 20.04.2020
    /// </remarks>
    public VulnerabilitiesCpeMatchDAORepository(
        EntityContext context,
        IMapper mapper)
            : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the table that the inherited CRUD operations use.
    /// </summary>
    protected override DbSet<VulnerabilitiesCpeMatchEF> GetEntityRepository()
    {
        return _context.VulnerabilitiesCpeMatch;
    }

    public async Task<List<VulnerabilitiesCpeMatchLite>> GetAllCpeLiteAsync()
    {
        // Loads the whole table untracked and with no filter, fetching only six columns; CveId
        // receives the foreign key of the linked CVE record, not its CVE identifier.
        var list = await GetEntityRepository().AsNoTracking().Select(x => new VulnerabilitiesCpeMatchLite
        {
            Id = x.Id,
            Product = x.Product,
            Version = x.Version,
            StartInc = x.VersionStartIncluding,
            EndExc = x.VersionEndExcluding,
            CveId = x.VulnerabilitiesCveRecordId,
        }).ToListAsync();

        return list;
    }

    /// <summary>
    /// Gets the cpe match list by product and vendor asynchronous.
    /// </summary>
    /// <param name="product">The product.</param>
    /// <param name="vendor">The vendor.</param>
    /// <returns></returns>
    /// <remarks>
    /// 2024-07-21-created.
    /// </remarks>
    public async Task<List<VulnerabilitiesCpeMatch>> GetByProductAsync(string product, string vendor)
    {
        List<VulnerabilitiesCpeMatchEF?> itemsEF;
        // A null or empty vendor skips the vendor test, so rows match on product alone.
        if (string.IsNullOrEmpty(vendor))
        {
            itemsEF = await this.GetEntityRepository().AsNoTracking()
              .Where(x => x.Product.ToUpper() == product.ToUpper())
                .Include(x => x.VulnerabilitiesCveRecord)
                  .OrderBy(x => x.VulnerabilitiesCveRecord.Published).ToListAsync();
        }
        else
        {
            // Names are compared upper-cased, and a row's vendor may equal either the given vendor
            // or the product name: product tomcat with vendor apache keeps rows whose Product is
            // TOMCAT and whose Vendor is APACHE or TOMCAT.
            itemsEF = await this.GetEntityRepository().AsNoTracking()
                .Where(x => (x.Vendor.ToUpper() == vendor.ToUpper() || x.Vendor.ToUpper() == product.ToUpper())
                  && x.Product.ToUpper() == product.ToUpper())
                    .Include(x => x.VulnerabilitiesCveRecord)
                      .OrderBy(x => x.VulnerabilitiesCveRecord.Published).ToListAsync();
        }
        // The mapped list keeps the publish-date order of the query.
        var items = this.mapper.Map<List<VulnerabilitiesCpeMatch>>(itemsEF);
        return items;
    }
}
