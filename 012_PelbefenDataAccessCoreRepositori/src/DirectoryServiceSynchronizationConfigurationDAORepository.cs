/*
 * Stores and reads directory-service synchronization configurations through the generic CRUD base,
 * which works on the configuration DbSet returned by GetEntityRepository. Both list methods narrow
 * an EF query first and then pass it with a DataQuery to the base GetAllAsync, which runs it and
 * wraps the rows in a DataAccessResult.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class DirectoryServiceSynchronizationConfigurationDAORepository : CRUDDAORepository<DirectoryServiceSynchronizationConfiguration, DirectoryServiceSynchronizationConfigurationEF>
{
    public DirectoryServiceSynchronizationConfigurationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<DirectoryServiceSynchronizationConfigurationEF> GetEntityRepository() => _context.DirectoryServiceSynchronizationConfig;

    public Task<DataAccessResult<DirectoryServiceSynchronizationConfiguration>> GetAllAsync(GetActiveDirectorySynchronizationConfigurationsListQuery dataQuery)
    {
        IQueryable<DirectoryServiceSynchronizationConfigurationEF> query = _context.DirectoryServiceSynchronizationConfig;
        // A null OrganizationId adds no filter, so configurations from every organization are
        // passed on to the base query.
        if (dataQuery.OrganizationId != null)
        {
            query = query.Where(x => x.OrganizationId == dataQuery.OrganizationId.Value);
        }

        return base.GetAllAsync(query, dataQuery);
    }

    public virtual Task<DataAccessResult<DirectoryServiceSynchronizationConfiguration>> GetAllWithSchedulerAsync()
    {
        // Only configurations linked to a task scheduler definition are returned, and a fresh
        // DataQuery is used, so no caller paging, sorting or filtering applies.
        return GetAllAsync(_context.DirectoryServiceSynchronizationConfig.Where(c => c.TaskSchedulerDefinitionId != null), new DataQuery());
    }
}
