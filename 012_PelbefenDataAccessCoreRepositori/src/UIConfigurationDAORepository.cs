/*
 * Reads the UI configurations of a view definition through the shared CRUD repository, either all
 * of them or only those with one key. Both lookups pass a prefiltered query and a new DataQuery to
 * the base GetAllAsync and return its DataAccessResult.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class UIConfigurationDAORepository : CRUDDAORepository<UIConfiguration, UIConfigurationEF>
{
    public UIConfigurationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<UIConfigurationEF> GetEntityRepository()
    {
        return _context.UIConfiguration;
    }

    public Task<DataAccessResult<UIConfiguration>> GetByKeyAndViewDefinitionIdAsync(string key, Guid viewDefinitionId)
    {
        // Both the view definition id and the key must match; the result can hold several rows if
        // more than one share them.
        return GetAllAsync(_context.UIConfiguration.Where(e => e.UIViewDefinitionId == viewDefinitionId && e.Key == key), new DataQuery());
    }

    public Task<DataAccessResult<UIConfiguration>> GetByViewDefinitionId(Guid viewDefinitionId)
    {
        // Returns every configuration of the view definition, whatever its key.
        return GetAllAsync(_context.UIConfiguration.Where(e => e.UIViewDefinitionId == viewDefinitionId), new DataQuery());
    }
}
