/*
 * Reads organization-person link rows through the Entity Framework context and returns them either
 * as mapped domain results through the base class's GetAllAsync or as plain lists of ids and
 * strings. Most queries filter by person, organization or both, and one group lists the distinct
 * non-blank values of text columns such as job title or department. The manager lookup walks the
 * reporting hierarchy recursively. A person counts as a subordinate when any of their rows names
 * the manager directly, or names a user group the manager belongs to.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class OrganizationPersonDAORepository : CRUDDAORepository<OrganizationPerson, OrganizationPersonEF>
    {
        public OrganizationPersonDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }
        
        protected override DbSet<OrganizationPersonEF> GetEntityRepository()
        {
            return _context.OrganizationPerson;
        }

        /// <summary>
        /// Builds an independent subordinate list for each manager by starting the recursive walk
        /// from an empty list each time, so someone under two managers appears in both lists. An
        /// empty input gives an empty dictionary, and a repeated manager id overwrites its earlier
        /// entry.
        /// </summary>
        public async Task<Dictionary<Guid, List<Guid>>> GetAllManagerSubordinateDictionary(List<Guid> managerIds)
        {
            var managerSubordinates = new Dictionary<Guid, List<Guid>>();
            foreach (Guid managerId in managerIds)
            {
                List<Guid> subordinateIds = new List<Guid>();
                await GetAllSubordinateIds(managerId, subordinateIds);
                managerSubordinates[managerId] = subordinateIds;
            }
            return managerSubordinates;
        }
        /// <summary>
        /// Depth-first walk that appends every direct and indirect subordinate of managerId to
        /// personIds, running two queries for each visited person. The list doubles as the visited
        /// set: a person already in it is neither added nor expanded again, which ends the
        /// recursion when the hierarchy loops. Example: A manages B, and B manages C and D;
        /// starting at A gives [B, C, D].
        /// </summary>
        public async Task GetAllSubordinateIds(Guid managerId, List<Guid> personIds)
        {
            // These are the manager's group memberships, used so that rows pointing at one of
            // these groups as manager group also count.
            var managerGroupIds = await this._context.UserGroupMember.Where(x => x.PersonId == managerId).Select(x => x.UserGroupId).ToListAsync();
            var allDirectSubordinates = await this._context.Person.Where(x => x.OrganizationPerson.Any(y => y.ManagerId == managerId || managerGroupIds.Contains(y.ManagerGroupId.Value))).Select(x => x.Id).ToListAsync();
            foreach (Guid guid in allDirectSubordinates)
            {
                // Skipping the current manager keeps a person listed as their own manager out of
                // the result.
                if (!personIds.Contains(guid) && guid != managerId)
                {
                    personIds.Add(guid);
                    await GetAllSubordinateIds(guid, personIds);
                }
            }
        }

        public Task<DataAccessResult<OrganizationPerson>> GetAllForPersonAsync(Guid personId, DataQuery dataQuery)
        {
            return GetAllAsync(GetEntityRepository().Where(e => e.PersonId == personId), dataQuery);
        }

        /// <summary>
        /// Reads without change tracking and always uses a new default DataQuery instead of a
        /// caller-supplied one.
        /// </summary>
        public Task<DataAccessResult<OrganizationPerson>> GetAllForPersonAsNoTrackingAsync(Guid personId)
        {
            return GetAllAsync(GetEntityRepository().AsNoTracking().Where(e => e.PersonId == personId), new DataQuery());
        }

        /// <summary>
        /// Rows without an organization are left out, and an id repeats when the person has several
        /// rows for the same organization.
        /// </summary>
        public Task<List<Guid>> GetAllPersonOrganizationIdsAsync(Guid personId)
        {
            return GetEntityRepository().Where(e => e.PersonId == personId && e.OrganizationId.HasValue).Select(x => x.OrganizationId.Value).ToListAsync();
        }

        public Task<DataAccessResult<OrganizationPerson>> GetAllForPersonsAsync(List<Guid> personIds, DataQuery dataQuery)
        {
            return GetAllAsync(GetEntityRepository().Where(e => e.PersonId.HasValue && personIds.Contains(e.PersonId.Value)), dataQuery);
        }

        /// <summary>
        /// Blank and whitespace-only titles are dropped, and the database's string comparison
        /// removes duplicates.
        /// </summary>
        public async Task<DataAccessResult<string>> GetDistinctJobTitlesAsync()
        {
            return new DataAccessResult<string>(await GetEntityRepository().Where(x => !string.IsNullOrWhiteSpace(x.JobTitle)).Select(x => x.JobTitle).Distinct().ToListAsync());
        }

        public async Task<DataAccessResult<string>> GetDistinctDepartmentsAsync(Guid? personId = null)
        {
            // A null personId turns off the person filter, so departments come from all rows.
            return new DataAccessResult<string>(await GetEntityRepository().Where(x => !string.IsNullOrWhiteSpace(x.Department) && (personId == null || x.PersonId == personId)).Select(x => x.Department).Distinct().ToListAsync());
        }

        public async Task<DataAccessResult<string>> GetDistinctLocationsAsync()
        {
            return new DataAccessResult<string>(await GetEntityRepository().Where(x => !string.IsNullOrWhiteSpace(x.Location)).Select(x => x.Location).Distinct().ToListAsync());
        }

        public async Task<DataAccessResult<string>> GetDistinctCompanies()
        {
            return new DataAccessResult<string>(await GetEntityRepository().Where(x => !string.IsNullOrWhiteSpace(x.Company)).Select(x => x.Company).Distinct().ToListAsync());
        }

        public async Task<DataAccessResult<string>> GetDistinctCostCenters()
        {
            return new DataAccessResult<string>(await GetEntityRepository().Where(x => !string.IsNullOrWhiteSpace(x.CostCenter)).Select(x => x.CostCenter).Distinct().ToListAsync());
        }

        public async Task<List<string>> GetAllPersonOrganizationalUnitNames(Guid personId)
        {
            // Gives one entry per row, with an empty string where the row has no organizational
            // structure, so the list can hold empty strings and repeated names.
            List<string> list = await GetEntityRepository().Where(x => x.PersonId == personId).Select(x => x.OrganizationalStructureId.HasValue ? x.OrganizationalStructure.Name : string.Empty).ToListAsync();
            return list;
        }

        public async Task<List<Guid>> GetAllPersonOrganizationalUnitIds(Guid personId)
        {
            List<Guid> list = await (from x in GetEntityRepository().Where(x => x.PersonId == personId).Where(x => x.OrganizationalStructureId.HasValue)
                                     select x.OrganizationalStructureId.Value).ToListAsync<Guid>();
            return list;
        }

        public async Task<List<Guid>> GetAllPersonLocationUnitIds(Guid personId)
        {
            List<Guid> list = await (from x in GetEntityRepository().Where(x => x.PersonId == personId).Where(x => x.LocationStructureId.HasValue)
                                     select x.LocationStructureId.Value).ToListAsync();
            return list;
        }

        public async Task<bool> ExistsOrganizationPerson(Guid organizationId, Guid personId)
        {
            return await _context.OrganizationPerson.AnyAsync(x => x.OrganizationId == organizationId && x.PersonId == personId);
        }

        public async Task<OrganizationPerson> GetOrganizationPerson(Guid organizationId, Guid personId)
        {
            // Returns the first matching row, or the default when the person has no row for that
            // organization.
            return (await GetAllAsync(GetEntityRepository().Where(e => e.PersonId == personId && e.OrganizationId == organizationId), new DataQuery())).Data.FirstOrDefault();
        }
    }
}
