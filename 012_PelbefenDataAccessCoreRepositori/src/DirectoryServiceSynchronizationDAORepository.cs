/*
 * Stores directory-service synchronization log entries and reads them back through the generic
 * CRUD base over the log DbSet. RemoveOlderThan deletes old rows in one database statement,
 * without loading them first. The GetAllAsync override builds each domain object inside the EF
 * projection, fetching only the listed columns and the domain controller's name.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class DirectoryServiceSynchronizationDAORepository : CRUDDAORepository<DirectoryServiceSynchronization, DirectoryServiceSynchronizationEF>
{
    public DirectoryServiceSynchronizationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Deletes every log row whose StartDate is before dateTime with one bulk DELETE and returns
    /// the number of rows removed.
    /// </summary>
    public Task<int> RemoveOlderThan(DateTime dateTime, int limit = 1000)
    {
        return _context.DirectoryServiceSynchronizationLog.Where(x => x.StartDate < dateTime).ExecuteDeleteAsync();
    }

    protected override DbSet<DirectoryServiceSynchronizationEF> GetEntityRepository() => _context.DirectoryServiceSynchronizationLog;

    public override async Task<DataAccessResult<DirectoryServiceSynchronization>> GetAllAsync()
    {
        // The configuration name is only read when a configuration id is set and is null
        // otherwise, so log rows without a configuration still appear in the list.
        return new DataAccessResult<DirectoryServiceSynchronization>(await _context.DirectoryServiceSynchronizationLog.Select(x => new DirectoryServiceSynchronization
        {
            Id = x.Id,
            DomainControllerId = x.DomainControllerId,
            DomainController = new Domain.Entities.DataSources.DomainController { Name = x.DomainController.Name },
            StartDate = x.StartDate,
            EndDate = x.EndDate,
            SynchronizationResult = x.SynchronizationResult,
            DirectoryServiceSynchronizationConfigurationName = x.DirectoryServiceSynchronizationConfigurationId != null ? x.DirectoryServiceSynchronizationConfiguration!.Name : null,
        }).ToListAsync());
    }
}
