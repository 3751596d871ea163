/*
 * Reads and updates configuration item diagram rows, building on a generic CRUD base that reaches
 * the table through GetEntityRepository. The list query narrows rows by whichever filters are
 * supplied and projects them to DTOs, optionally leaving out diagram content. The update writes
 * diagram content straight to the database without loading entities.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.DataAccess.Core.Repositories;

public class ConfigurationItemDiagramDAORepository : CRUDDAORepository<ConfigurationItemDiagram, ConfigurationItemDiagramEF>
{
    public ConfigurationItemDiagramDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the table that the base class operations run against.
    /// </summary>
    protected override DbSet<ConfigurationItemDiagramEF> GetEntityRepository()
    {
        return _context.ConfigurationItemDiagrams;
    }

    public async Task<DataAccessResult<ConfigurationItemDiagramDto>> GetCIDiagramDataForListAsync(Guid? ciId, Guid? ownerId, Guid? ciDiagramId, bool loadData = false)
    {
        IQueryable<ConfigurationItemDiagramEF> qry = GetEntityRepository();

        // Each filter applies only when its argument has a value, so passing all nulls returns
        // every diagram.
        if (ciId.HasValue)
            qry = qry.Where(x => x.ConfigurationItemId == ciId);
        if (ownerId.HasValue)
            qry = qry.Where(x => x.OwnerId == ownerId);
        if (ciDiagramId.HasValue)
            qry = qry.Where(x => x.Id == ciDiagramId);

        // The projection runs in the database; when loadData is false, DiagramData comes back as
        // an empty string.
        var diagramData = await qry.Select(x => new ConfigurationItemDiagramDto
        {
            Id = x.Id,
            ConfigurationItemId = x.ConfigurationItemId,
            Name = x.Name,
            DiagramData = loadData ? x.DiagramData : string.Empty,
            OwnerId = x.OwnerId,
            AccessType = (int)x.AccessType,
            IsDefault = x.IsDefault,
            IsTemplate = x.IsTemplate,
            IsSystem = x.IsSystem
        }).ToListAsync();

        return new DataAccessResult<ConfigurationItemDiagramDto>(diagramData);
    }

    public async Task<bool> UpdateCIDiagramDataAsync(Guid id, string diagramData)
    {
        // ExecuteUpdateAsync issues a single UPDATE without change tracking, so entities already
        // loaded keep their old DiagramData.
        var result = await GetEntityRepository()
            .Where(x => x.Id == id)
            .ExecuteUpdateAsync(x => x.SetProperty(v => v.DiagramData, diagramData));

        // The result is the affected row count, so false means no row had this id.
        return result >= 1;
    }
}
