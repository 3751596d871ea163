/*
 * Reads cost centers for grids and forms, and checks that their fields stay unique. Both list
 * methods follow one pipeline. They load every attribute that a form refers to, and add the
 * includes named in DataQuery.With through ApplyWith. Then they register filter and sort handlers
 * on the request's DataSourceRequest. Finally, the query runs either through the base mapper or as
 * a light list DTO projection. ApplyWith removes each name it handles from With, so later include
 * steps do not see that name again.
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
using Pelbefen.Web.DTO.Core.CostCenter;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class CostCenterDAORepository : CRUDDAORepository<CostCenter, CostCenterEF>
    {
        /// <summary>
        /// Grid member name for the combined search over Name and Number, handled by the filter
        /// providers below.
        /// </summary>
        public const string DISPLAY_VALUE_ATTRIBUTE_NAME = "DisplayValue";

        public CostCenterDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<CostCenterEF> GetEntityRepository()
        {
            return _context.CostCenter;
        }

        /// <summary>
        /// Returns true when another cost center already has this name. The row with id is skipped,
        /// so an update can keep its own name; for a new record, passing an id that matches no row
        /// checks every cost center.
        /// </summary>
        public async Task<bool> ExistsCostCenterName(Guid id, string name)
        {
            return await _context.CostCenter.AnyAsync(x => x.Id != id && x.Name == name);
        }

        /// <summary>
        /// Follows the same pattern as ExistsCostCenterName, but for the number; the sub-number and
        /// description checks below work the same way.
        /// </summary>
        public async Task<bool> ExistsCostCenterNumber(Guid id, string number)
        {
            return await _context.CostCenter.AnyAsync(x => x.Id != id && x.Number == number);
        }
        public async Task<bool> ExistsCostCenterSubNumber(Guid id, string subNumber)
        {
            return await _context.CostCenter.AnyAsync(x => x.Id != id && x.SubNumber == subNumber);
        }
        public async Task<bool> ExistsCostCenterDescription(Guid id, string description)
        {
            return await _context.CostCenter.AnyAsync(x => x.Id != id && x.Description == description);
        }


        /// <summary>
        /// Checks attribute values, not cost centers: returns true when some cost center other than
        /// ccId already holds exactly this string for attribute definition attributeId.
        /// </summary>
        public async Task<bool> ExistsAttribute(Guid ccId, Guid attributeId, string value)
        {
            return await _context.CostCenterAttributeValue.AnyAsync(x => x.ParentId != ccId && x.DefinitionId == attributeId && x.StringValue == value);
        }
        /// <summary>
        /// Keeps cost centers that have at least one document relation for documentId; the issue
        /// and organization variants below do the same through their own relation collections.
        /// </summary>
        public async Task<DataAccessResult<CostCenter>> GetAllAssociatedWithDocumentAsync(Guid documentId, DataQuery dataQuery)
        {
            return await GetAllAsync(_context.CostCenter.Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId)), dataQuery);
        }
        public async Task<DataAccessResult<CostCenter>> GetAllAssociatedWithIssueAsync(Guid issueId, DataQuery dataQuery)
        {
            return await GetAllAsync(_context.CostCenter.Where(x => x.IssueRelation.Any(y => y.IssueId == issueId)), dataQuery);
        }
        public async Task<DataAccessResult<CostCenter>> GetAllAssociatedWithOrganizationAsync(Guid organizationId, DataQuery dataQuery)
        {
            return await GetAllAsync(_context.CostCenter.Where(x => x.OrganizationRelation.Any(y => y.OrganizationId == organizationId)), dataQuery);
        }

        public override async Task<DataAccessResult<CostCenter>> GetAllAsync(DataQuery dataQuery)
        {
            // Loads every attribute definition that a form links to, so the grid can filter and
            // sort on any of them.
            var atts = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();

            IQueryable<CostCenterEF> query = GetEntityRepository();

            // Adds the includes before the base call; the names handled here are taken out of With
            // first.
            query = ApplyWith(query, dataQuery);

            // The grid's attribute columns read the value of the row's attribute entry:
            // "Values.{attribute name}.Value".
            new DataFilterBuilder<CostCenterEF>()
                .AddAttributesFilterAndSortHandlers<CostCenterEF>(atts.Select(x => new AttributeDefinitionEF { Id = x.Id, Name = x.Name + ".Value" }))
                .AddFilterProvider(x =>
                {
                    // Both sides are upper-cased, so case is ignored. For example, a search for
                    // "ab" becomes "AB" and matches a cost center named "Lab 1" or numbered
                    // "AB-7". A null value becomes an empty string, which Contains finds in every
                    // name.
                    if (x.Member == DISPLAY_VALUE_ATTRIBUTE_NAME)
                    {
                        var value = (x.Value?.ToString() ?? "").ToUpper();
                        return y => y.Name.ToUpper().Contains(value) || y.Number.ToUpper().Contains(value);
                    }
                    // This provider gives no filter for any other member.
                    return null;
                })
                .BuildAndApply(dataQuery.DataSourceRequest);

            // The handlers act on dataQuery.DataSourceRequest, which goes to the base call inside
            // dataQuery together with the prepared query.
            return await base.GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<CostCenterListInlineDto>> GetAllForListAsync(DataQuery dataQuery)
        {
            var atts = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();

            IQueryable<CostCenterEF> query = GetEntityRepository();

            query = ApplyWith(query, dataQuery);

            // Unlike GetAllAsync, this passes the definitions as loaded, without adding the
            // ".Value" suffix to their names.
            new DataFilterBuilder<CostCenterEF>()
                .AddAttributesFilterAndSortHandlers<CostCenterEF>(atts)
                .AddFilterProvider(x =>
                {
                    if (x.Member == DISPLAY_VALUE_ATTRIBUTE_NAME)
                    {
                        var value = (x.Value?.ToString() ?? "").ToUpper();
                        return y => y.Name.ToUpper().Contains(value) || y.Number.ToUpper().Contains(value);
                    }
                    return null;
                })
                .BuildAndApply(dataQuery.DataSourceRequest);

            // The projection reads only the four listed columns and skips the mapper, so attribute
            // values and relations are not filled into the items.
            var items = await query
            .ApplyDataQuery(dataQuery)
            .Select(x => new CostCenterListInlineDto
            {
                Id = x.Id,
                Number = x.Number,
                SubNumber = x.SubNumber,
                Name = x.Name,
            })
            .ToListAsync();

            var _result = new DataAccessResult<CostCenterListInlineDto>(items);
            // The total is counted on a second query built from sorts, filters and includes only.
            // It does not go through ApplyDataQuery, so nothing that step does to narrow the items
            // reduces the total.
            _result.SetTotalCount
            (
                await query
                .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .CountAsync()
            );

            return _result;
        }

        /// <summary>
        /// Turns client With names into EF includes: "FileAttachments" loads
        /// CostCenterRelationCostCenter, and "AttributeValues.Attribute" loads attribute values
        /// with their definitions. Remove returns true only when the name was present, so a null
        /// With or an absent name adds nothing. Because the name is removed, a second call with the
        /// same DataQuery does not add that include again.
        /// </summary>
        private IQueryable<CostCenterEF> ApplyWith(IQueryable<CostCenterEF> query, DataQuery dataQuery)
        {
            if (dataQuery.With?.Remove("FileAttachments") == true)
                query = query.Include(c => c.CostCenterRelationCostCenter);

            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
                query = query
                    .Include(c => c.AttributeValues)
                        .ThenInclude(x => x.Definition);

            return query;
        }

        public override async Task<DataAccessResult<CostCenter>> GetAsync(Guid id, DataQuery dataQuery)
        {
            var atts = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();
            IQueryable<CostCenterEF> query = GetEntityRepository();

            query = ApplyWith(query, dataQuery);

            // The includes from ApplyWith reach the base lookup through the prepared query.
            return await base.GetAsync(query, id, dataQuery);
        }

        public async Task<string> GetCostCenterName(Guid id)
        {
            // Returns null when no cost center has this id; GetCostCenterNumber below does the
            // same for the number.
            return await (from cc in _context.CostCenter
                          where cc.Id == id
                          select cc.Name).FirstOrDefaultAsync();
        }

        public async Task<string> GetCostCenterNumber(Guid id)
        {
            return await (from cc in _context.CostCenter
                          where cc.Id == id
                          select cc.Number).FirstOrDefaultAsync();
        }
    }
}
