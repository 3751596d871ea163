using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.UIItemTemplates;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for item templates, adding queries that filter templates by their view definition
/// links and by business object type.
/// </summary>
public class UIItemTemplateDaoRepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<UIItemTemplate, UIItemTemplateEF>(context, mapper)
{
    protected override DbSet<UIItemTemplateEF> GetEntityRepository()
    {
        return _context.UIItemTemplates;
    }

    public Task<DataAccessResult<UIItemTemplate>> GetAsyncAsNoTracking(Guid id, DataQuery dataQuery)
    {
        return GetAsync(_context.UIItemTemplates.AsNoTracking(), id, dataQuery);
    }

    /// <summary>
    /// Gets all ItemTemplates by view
    /// Result contains the ItemTemplates linked to a view definition sharing the default code of the viewDefinitionId passed
    /// </summary>
    /// <param name="viewDefinitionId">View Definition from which to filter results from</param>
    /// <param name="dataQuery">Dataquery with which to filter further</param>
    /// <returns>Item templates who have a ViewDefinition entry whose default code matches the one of the id passed.</returns>
    public async Task<DataAccessResult<UIItemTemplate>> GetAllByViewDefinition(Guid viewDefinitionId, DataQuery dataQuery)
    {
        // Only the default code is read, so every view definition sharing it counts as a match,
        // not just this id. An unknown id yields no code.
        var defaultCode = await _context.UIViewDefinition
            .Where(x => x.Id == viewDefinitionId)
            .Select(x => x.DefaultCode)
            .FirstOrDefaultAsync();

        // When no code was found, GetValueOrDefault compares against the type's default value
        // rather than skipping the filter.
        return await GetAllAsync(_context.UIItemTemplates.Where(
            x => x.ViewDefinitions.Any(
                v => v.UIViewDefinition.DefaultCode == defaultCode.GetValueOrDefault())), dataQuery);
    }

    /// <summary>
    /// Gets all ItemTemplates by business object
    /// Result combines defaulted ItemTemplates with ones matching the viewDefinitionId passed
    /// </summary>
    /// <param name="objectType">Type of object to be returned</param>
    /// <param name="viewDefinitionId">ID of viewDefinition</param>
    /// <param name="dataQuery">DataQuery to be passed to repo items</param>
    /// <returns>List of item templates based on criteria</returns>
    public async Task<DataAccessResult<UIItemTemplate>> GetAllByBusinessObject(BusinessObjectType objectType, Guid? viewDefinitionId, DataQuery dataQuery)
    {
        // A null viewDefinitionId becomes Guid.Empty here, which normally matches no row and so
        // takes the fallback below.
        var defaultCode = await _context.UIViewDefinition
            .Where(x => x.Id == viewDefinitionId.GetValueOrDefault())
            .Select(x => x.DefaultCode)
            .FirstOrDefaultAsync();

        // Without a known view, only templates linked to no view definition are returned for the
        // object type.
        if (defaultCode == null)
        {
            return await GetAllAsync(_context.UIItemTemplates.Where(
                                    x => x.ObjectType == objectType && !x.ViewDefinitions.Any()), dataQuery);
        }

        // Templates tied to no view are always included alongside those whose view shares the
        // default code.
        return await GetAllAsync(_context.UIItemTemplates.Where(
            x => x.ObjectType == objectType && (x.ViewDefinitions.Any(v => v.UIViewDefinition.DefaultCode == defaultCode!.GetValueOrDefault()) || !x.ViewDefinitions.Any())), dataQuery);
    }

}
