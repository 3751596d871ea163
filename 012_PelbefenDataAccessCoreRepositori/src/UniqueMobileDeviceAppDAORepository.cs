using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for unique mobile apps, with a lookup of an app's ID by package name.
/// </summary>
public class UniqueMobileDeviceAppDAORepository : CRUDDAORepository<UniqueMobileDeviceApp, UniqueMobileDeviceAppEF>
{
    public UniqueMobileDeviceAppDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UniqueMobileDeviceAppEF> GetEntityRepository()
    {        
        return _context.UniqueMobileDeviceApp;
    }

    /// <summary>
    /// Retrieves the unique application ID for the specified package name asynchronously.
    /// </summary>
    /// <param name="packageName">The package name of the application.</param>
    /// <returns>The unique application ID if found; otherwise, null.</returns>
    public async Task<Guid?> GetUniqueApplicationId(string packageName)
    {                
        // If several rows share a package name, the row returned is not fixed, because no ordering
        // is applied.
        var id = await _context.UniqueMobileDeviceApp.Where(x => x.PackageName == packageName).Select(x => x.Id).FirstOrDefaultAsync();

        // A missing row comes back as Guid.Empty, which is turned into null; a stored empty Guid
        // would also read as not found.
        return id == default(Guid) ? null : id;
    }

}
