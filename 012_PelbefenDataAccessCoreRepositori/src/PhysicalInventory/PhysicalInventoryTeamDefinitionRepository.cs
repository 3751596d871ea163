/*
 * Repository for physical-inventory team definitions and the workers assigned to them, all through
 * the shared EntityContext from the base class. The read methods project teams straight into DTOs
 * inside the query, turning each worker link into a person entry. GetAllAsync adds a custom filter
 * for the "WorkersFormatted" column before handing off to the base paging logic. Edit renames a
 * team, replaces its worker links, and commits everything in one save.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.PhysicalInventory;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using Pelbefen.Web.DTO.Core.Person;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories.PhysicalInventory
{
    public class PhysicalInventoryTeamDefinitionRepository : CRUDDAORepository<PhysicalInventoryTeamDefinition, PhysicalInventoryTeamDefinitionEF>
    {
        public PhysicalInventoryTeamDefinitionRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base CRUD methods use this set as their source for every generic query.
        /// </summary>
        protected override Microsoft.EntityFrameworkCore.DbSet<PhysicalInventoryTeamDefinitionEF> GetEntityRepository()
        {
            return _context.PhysicalInventoryTeamDefinition;
        }

        /// <summary>
        /// Returns null when no team has this id. FullName joins first and last name with one
        /// space, so "Ann" and "Lee" become "Ann Lee". Because the projection runs in the database
        /// query, only the selected columns are loaded.
        /// </summary>
        public async Task<PhysicalInventoryTeamDefinitionDto> GetTeam(Guid id)
        {
            return await _context.PhysicalInventoryTeamDefinition
                .Where(x => x.Id == id)
                .Select(x => new PhysicalInventoryTeamDefinitionDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    Workers = x.Workers.Select(x =>
                         new PersonListDto()
                         {
                             Id = x.Worker.Id,
                             FullName = x.Worker.FirstName + " " + x.Worker.LastName,
                             Login = x.Worker.UserLogins,
                             DisplayValue = x.Worker.DisplayValue
                         }).ToList()
                })
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// No filter or paging here: every team is returned, each with its full worker list.
        /// </summary>
        public async Task<List<PhysicalInventoryTeamDefinitionDto>> GetTeamList()
        {
            return await _context.PhysicalInventoryTeamDefinition
                .Select(x => new PhysicalInventoryTeamDefinitionDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    Workers = x.Workers.Select(x =>
                         new PersonListDto()
                         {
                             Id = x.Worker.Id,
                             FullName = x.Worker.FirstName + " " + x.Worker.LastName,
                             Login = x.Worker.UserLogins,
                             DisplayValue = x.Worker.DisplayValue
                         }).ToList()
                })
                .ToListAsync();
        }

        /// <summary>
        /// Builds the request's filters, including the custom worker filter below, and then passes
        /// the unfiltered entity set and the query to the base overload.
        /// </summary>
        public override async Task<DataAccessResult<PhysicalInventoryTeamDefinition>> GetAllAsync(DataQuery dataQuery)
        {
            var queryableEntities = GetEntityRepository();
            DataFilterBuilder<PhysicalInventoryTeamDefinitionEF> filterBuilder = new();
            filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            return await base.GetAllAsync(queryableEntities, dataQuery);
        }

        public async Task<int> Edit(Guid id, string name, List<Guid> workerIds)
        {
            // The team is loaded as a tracked entity, so the name change is saved by the
            // SaveChangesAsync call at the end.
            var team = _context.PhysicalInventoryTeamDefinition.Where(x => x.Id == id).FirstOrDefault();
            team.Name = name;

            // The existing links are removed first, so the new list replaces them rather than
            // adding to them. An empty workerIds leaves the team with no workers, and each
            // duplicate id adds its own row.
            _context.PhysicalInventoryTeamWorker.RemoveRange(_context.PhysicalInventoryTeamWorker.Where(x => x.PhysicalInventoryTeamDefinitionId == team.Id));
            foreach (var worker in workerIds)
            {
                // Each new link gets a fresh id and the context's DralaDexId value.
                await _context.PhysicalInventoryTeamWorker.AddAsync(
                    new PhysicalInventoryTeamWorkerEF() { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, PhysicalInventoryTeamDefinitionId = team.Id, WorkerId = worker });
            }

            // One save commits the rename, the removals and the additions together, and returns
            // the number of rows EF reports as written.
            return await _context.SaveChangesAsync();
        }

        #region Private methods
        private DataFilterBuilder<PhysicalInventoryTeamDefinitionEF> ApplyDataSourceRequestFilter(DataFilterBuilder<PhysicalInventoryTeamDefinitionEF> filterBuilder)
        {
            // Filtering
            filterBuilder.AddFilterProvider(x =>
            {
                // A null value becomes the empty string. Both sides are upper-cased so the match
                // ignores case: "ann" matches a worker named "Joanna".
                var param = (x.Value?.ToString() ?? "").ToUpper();
                if (x.Member == "WorkersFormatted")
                {
                    // With Contains, teams are kept if any worker's DisplayName contains the text.
                    // Any other operator keeps only teams where no worker matches.
                    return x.Operator == Kendo.Mvc.FilterOperator.Contains
                        ? y => y.Workers.Any(x => x.Worker.DisplayName.ToUpper().Contains(param))
                        : y => !y.Workers.Any(x => x.Worker.DisplayName.ToUpper().Contains(param));
                }

                // Members other than WorkersFormatted get no expression from this provider.
                return null;
            });

            // Sorting
            filterBuilder.AddSortProvider(x =>
            {
                // This sort provider gives no expression for any member.
                return null;
            });

            return filterBuilder;
        }
        #endregion
    }
}
