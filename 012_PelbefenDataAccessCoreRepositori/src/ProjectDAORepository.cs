/*
 * Reads projects. General reads pass the full project set to the base CRUD repository, while a
 * light lookup fills only Id, Name and Description. A list query produces ProjectListInlineDto
 * rows and can be limited to given ids. It registers case-insensitive providers for name and
 * description filters, applies the request's filters, sorts and paging, and counts the filtered
 * set separately for the total. GetFirstId gives the first id the database returns, or null when
 * there are no projects.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Project;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ProjectDAORepository : CRUDDAORepository<Project, ProjectEF>
    {

        public ProjectDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<ProjectEF> GetEntityRepository()
        {
            return _context.Project;
        }

        public async Task<Guid?> GetFirstId()
        {
            // No ordering is applied, so the database decides which project comes first.
            var id = await _context.Project.Select(x => x.Id).FirstOrDefaultAsync();
            // An empty table gives Guid.Empty from FirstOrDefault, and that is returned as null.
            return id != default ? id : null;
        }

        public override async Task<DataAccessResult<Project>?> GetAllAsync(DataQuery dataQuery)
        {
            var query = GetEntityRepository();
            return await base.GetAllAsync(query, dataQuery);
        }

        public override Task<DataAccessResult<Project>?> GetAsync(Guid id, DataQuery dataQuery)
        {
            var query = GetEntityRepository();
            return base.GetAsync(query, id, dataQuery);
        }
        /// <summary>
        /// The query projects straight into Project with only Id, Name and Description set, so no
        /// navigation or audit data is loaded. An unknown id gives an empty result list rather than
        /// null.
        /// </summary>
        public async Task<DataAccessResult<Project>?> GetAsync(Guid id)
        {
            var query = await _context.Project.Where(x => x.Id == id)
                .Select(x => new Project()
                {
                    Id = x.Id,
                    Name = x.Name,
                    Description = x.Description,
                }).ToListAsync();
            return new DataAccessResult<Project>(query);
        }
        public async Task<DataAccessResult<Project>?> GetAsNoTrackingAsync(Guid id)
        {
            var query = GetEntityRepository();
            // AsNoTracking keeps the loaded entity out of the change tracker. An empty DataQuery
            // is passed because this overload takes none from the caller.
            return await base.GetAsync(query.AsNoTracking(), id, new DataQuery());
        }

        public async Task<DataAccessResult<ProjectListInlineDto>?> GetAllForListAsync(DataQuery dataQuery, List<Guid> projectIds)
        {
            IQueryable<ProjectEF> query = GetEntityRepository();
            // A null or empty id list adds no restriction, so all projects are listed.
            if (projectIds?.Any() ?? false)
            {
                query = query.Where(x => projectIds.Contains(x.Id));
            }

            var filterBuilder = new DataFilterBuilder<ProjectEF>()
                .AddFilterProvider(descriptor =>
                {
                    // nameof here yields "Name", so this provider answers the same member as the
                    // Name provider added in ApplyDataSourceRequestFilter.
                    if (descriptor.Member == nameof(Pelbefen.Domain.Entities.Users.Person.Name))
                    {
                        string textValue = descriptor.ConvertedValue?.ToString()?.ToUpper() ?? "";
                        return x => x.Name.ToUpper().Contains(textValue);
                    }
                    return null;
                });
            filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Ordering by name happens before the request's own query is applied. The projection
            // keeps only Id and Name.
            var entities = await query.OrderBy(x => x.Name).ApplyDataQuery(dataQuery).Select(x => new ProjectListInlineDto()
            {
                Id = x.Id,
                Name = x.Name,
            }).ToListAsync();

            var result = new DataAccessResult<ProjectListInlineDto>(entities);


            // The count runs on the same id-limited query with filters, sorts and includes but no
            // paging. For example, a page showing 10 of 50 matching rows still reports 50.
            var totalCount = await query
               .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
               .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
               .ApplyIncludes(dataQuery.With).CountAsync();
            result.SetTotalCount(totalCount);

            return result;
        }

        /// <summary>
        /// Aplicates DataSourceRequest filter. 
        /// </summary>
        private DataFilterBuilder<ProjectEF> ApplyDataSourceRequestFilter(DataFilterBuilder<ProjectEF> filterBuilder)
        {
            filterBuilder.AddFilterProvider(x =>
            {
                var value = x.Value?.ToString() ?? "";
                var upperPredicateValue = value.ToUpper();
                if (x.Member == nameof(Project.Name))
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        return y => y.Name.ToUpper().Contains(upperPredicateValue);
                    }
                    else
                    {
                        return y => !(y.Name.ToUpper().Contains(upperPredicateValue));
                    }
                }
                else if (x.Member == nameof(Project.Description))
                {
                    if (x.Operator == FilterOperator.Contains)
                    {
                        return y => y.Description.ToUpper().Contains(upperPredicateValue);
                    }
                    else
                    {
                        return y => !(y.Description.ToUpper().Contains(upperPredicateValue));
                    }
                }

                // Any other member gets null, so this provider adds nothing for it.
                return null;
            });
            return filterBuilder;
        }
    }
}
