/*
 * Builds a grid page of mobile device backups as MobileDeviceBackupDto rows. GetAllForGridAsync
 * narrows the backup set by an optional agent, backup type and file-name search, then registers
 * grid filter and sort providers against the DataQuery's request. It then projects the query into
 * DTOs and runs a separate count for the total.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory.Mobile;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.AgentsInventory;
using System;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class MobileDeviceBackupDAORepository : CRUDDAORepository<MobileDeviceBackup, MobileDeviceBackupEF>
    {
        public MobileDeviceBackupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<MobileDeviceBackupEF> GetEntityRepository()
        {
            return _context.MobileDeviceBackup;
        }

        /// <summary>
        /// A null argument adds no condition, and searchPhrase does a substring match on the file
        /// name.
        /// </summary>
        public async Task<DataAccessResult<MobileDeviceBackupDto>> GetAllForGridAsync(DataQuery dataQuery, Guid? agentId, int? backupType = null, string? searchPhrase = null)
        {
            IQueryable<MobileDeviceBackupEF> query = GetEntityRepository();
            if (agentId != null)
                query = query.Where(x => x.AgentId == agentId);
            if(backupType != null)
                query = query.Where(x => x.BackupType == (int)backupType);
            if(searchPhrase != null)
                query = query.Where(x => x.File.Name.Contains(searchPhrase));

            // The providers map grid member names to expressions. FileName and AgentName filter
            // and sort through the File and Agent navigations, an Id filter becomes a predicate
            // that is always true, and any other member gets null.
            new DataFilterBuilder<MobileDeviceBackupEF>()
                .AddFilterProvider((descriptor) =>
                {
                    if (descriptor.Member == "FileName")
                    {
                        return (bc) => bc.File.Name.Contains(descriptor.ConvertedValue.ToString());
                    }
                    if (descriptor.Member == "AgentName")
                    {
                        return (bc) => bc.Agent.Name.Contains(descriptor.ConvertedValue.ToString());
                    }
                    if (descriptor.Member == "Id")
                    {
                        return (bc) => true;
                    }
                    return null;
                })
                .AddSortProvider((descriptor) =>
                {
                    if (descriptor.Member == "FileName")
                    {
                        return (bc) => bc.File.Name;
                    }
                    if (descriptor.Member == "AgentName")
                    {
                        return (bc) => bc.Agent.Name;
                    }
                    return null;
                })
                .BuildAndApply(dataQuery.DataSourceRequest);


            // The projection reads File.Name and Agent.Name inside the query, so EF Core joins the
            // related rows in SQL and needs no separate includes for these fields.
            var resultItems = await query
                .ApplyDataQuery(dataQuery)
                .Select(x => new MobileDeviceBackupDto()
                {
                    Id = x.Id,
                    BackupType = x.BackupType,
                    BackupDate = x.BackupDate,
                    AgentId = x.AgentId,
                    FileId = x.FileId,
                    FileName = x.File.Name,
                    AgentName = x.Agent.Name
                })
                .ToListAsync();

            var _result = new DataAccessResult<MobileDeviceBackupDto>(resultItems);
            // The total is counted on the base query with the request's sorts, filters and
            // includes rather than taken from resultItems, so it does not depend on how many rows
            // the list above holds.
            var totalCount = await query
                .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .CountAsync();

            _result.SetTotalCount(totalCount);

            return _result;
        }

    }
}
