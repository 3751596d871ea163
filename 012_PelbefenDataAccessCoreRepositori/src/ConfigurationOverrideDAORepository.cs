/*
 * Data access for configuration override rows, built on the generic CRUD base and pointed at the
 * ConfigurationOverride set. The three Find methods narrow a caller's id list to the distinct ids
 * that appear on at least one override. The four GetAll methods fetch untracked overrides for a
 * set of keys within one organizational structure, location, agent or user, matching keys without
 * regard to case, and pass the query to the base GetAllAsync.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ConfigurationOverrideDAORepository
        : CRUDDAORepository<ConfigurationOverride, ConfigurationOverrideEF>
    {
        public ConfigurationOverrideDAORepository(EntityContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// Override that tells the base repository which set to use; the GetAll methods below also
        /// start their queries from it.
        /// </summary>
        protected override DbSet<ConfigurationOverrideEF> GetEntityRepository()
        {
            return _context.ConfigurationOverride;
        }

        /// <summary>
        /// Gives the filter ids that have overrides, each once: with filter {A, B, C} and overrides
        /// on A twice and on C, the result is {A, C}. Rows with a null id are excluded, and an
        /// empty filter gives an empty list.
        /// </summary>
        public Task<List<Guid>> FindOrganizationalStructureIds(List<Guid> organizationalStructureFilter)
        {
            return _context.ConfigurationOverride
                .Where(x => organizationalStructureFilter.Contains(x.OrganizationalStructureId.Value) && x.OrganizationalStructureId != null)
                .Select(x => x.OrganizationalStructureId.Value)
                .Distinct()
                .ToListAsync();
        }

        /// <summary>
        /// Same narrowing as FindOrganizationalStructureIds, applied to location ids.
        /// </summary>
        public Task<List<Guid>> FindLocationStructureIds(List<Guid> locationStructureFilter)
        {
            return _context.ConfigurationOverride
                .Where(x => locationStructureFilter.Contains(x.LocationStructureId.Value) && x.LocationStructureId != null)
                .Select(x => x.LocationStructureId.Value)
                .Distinct()
                .ToListAsync();
        }

        /// <summary>
        /// Same narrowing again, applied to agent ids.
        /// </summary>
        public Task<List<Guid>> FindAgentIds(List<Guid> agentFilter)
        {
            return _context.ConfigurationOverride
                .Where(x => agentFilter.Contains(x.AgentId.Value) && x.AgentId != null)
                .Select(x => x.AgentId.Value)
                .Distinct()
                .ToListAsync();
        }

        public async Task<DataAccessResult<ConfigurationOverride>> GetAllByOrganizationalStructureAsNoTrackingAsync(List<string> keys, Guid organizationalStructureId, DataQuery dataQuery = null)
        {
            // ConvertAll builds a new list, so the caller's list keeps its casing. A null list or
            // a null key throws here.
            keys = keys.ConvertAll(k => k.ToLower());
            // Keys are matched against the lower-cased stored key, in lower case.
            return await GetAllAsync(GetEntityRepository().AsNoTracking().Where(x => keys.Contains(x.Key.ToLower()) && x.OrganizationalStructureId == organizationalStructureId), dataQuery ?? new DataQuery());
        }

        public async Task<DataAccessResult<ConfigurationOverride>> GetAllByLocationStructureAsNoTrackingAsync(List<string> keys, Guid locationStructureId, DataQuery dataQuery = null)
        {
            keys = keys.ConvertAll(k => k.ToLower());
            // A missing dataQuery becomes a default DataQuery, so GetAllAsync never receives null.
            return await GetAllAsync(GetEntityRepository().AsNoTracking().Where(x => keys.Contains(x.Key.ToLower()) && x.LocationStructureId == locationStructureId), dataQuery ?? new DataQuery());
        }

        public async Task<DataAccessResult<ConfigurationOverride>> GetAllByAgentAsNoTrackingAsync(List<string> keys, Guid agentId, DataQuery dataQuery = null)
        {
            keys = keys.ConvertAll(k => k.ToLower());
            // Rows with a null AgentId never equal the given non-null agentId, so they are not
            // returned.
            return await GetAllAsync(GetEntityRepository().AsNoTracking().Where(x => keys.Contains(x.Key.ToLower()) && x.AgentId == agentId), dataQuery ?? new DataQuery());
        }

        public async Task<DataAccessResult<ConfigurationOverride>> GetAllByPersonAsNoTrackingAsync(List<string> keys, Guid personId, DataQuery dataQuery = null)
        {
            keys = keys.ConvertAll(k => k.ToLower());
            // The personId argument is compared with the UserId column.
            return await GetAllAsync(GetEntityRepository().AsNoTracking().Where(x => keys.Contains(x.Key.ToLower()) && x.UserId == personId), dataQuery ?? new DataQuery());
        }
    }
}
