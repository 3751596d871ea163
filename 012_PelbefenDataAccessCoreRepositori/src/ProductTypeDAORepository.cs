/*
 * Lists product types. Only rows without a removal date are queried, oldest first, and the
 * request's filters, sorts and paging are applied. Each entity is copied by hand into a domain
 * ProductType, with AutoMapper used only for the nested translations and asset type. A filter on
 * the translated name gets a custom expression so it can match the text in the user's language.
 * The result carries page, page size and a total count, and the total covers the whole filtered
 * set only when a page size is requested.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{

    public class ProductTypeDAORepository : CRUDDAORepository<ProductType, ProductTypeEF>
    {

        public ProductTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<ProductTypeEF> GetEntityRepository()
        {
            return _context.ProductType;
        }

        public override async Task<DataAccessResult<ProductType>> GetAllAsync(DataQuery dataQuery)
        {
            // query with filter, sorts, paging
            var query = GetEntityRepository().Where(x => !x.RemovedDate.HasValue).OrderBy(x => x.CreatedDate) as IQueryable<ProductTypeEF>;

            // calc total (for paging)
            var totalCount = 0;
            // A page size of zero or none means no paging, so the fetched list is the whole result
            // and its count serves as the total.
            var isPageRequest = (dataQuery?.DataSourceRequest?.PageSize ?? 0) != 0;

            // setup filters
            var filterBuilder = new DataFilterBuilder<ProductTypeEF>();
            // The provider is registered and applied to the request before the query runs, since
            // ApplyDataQuery reads that same request.
            filterBuilder.AddFilterProvider(FilterExpressionProvider).BuildAndApply(dataQuery.DataSourceRequest);

            // execute query
            var entities = await query.ApplyDataQuery(dataQuery).ToListAsync();
            totalCount = entities.Count;

            // With paging the fetched list holds only one page, so a second query counts the
            // filtered rows. For example, a page size of 10 over 35 rows gives 10 entities and a
            // total of 35.
            if (isPageRequest)
                totalCount = await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync();

            var dataResult = new DataAccessResult<ProductType>(entities.ConvertAll(x => EfToDo(x)));
            dataResult.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            // Without a page size, the total is reported as the page size so that one page covers
            // everything.
            dataResult.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
            dataResult.SetTotalCount(totalCount);
            return dataResult;
        }

        /// <summary>
        /// Scalar and audit fields are copied directly, while Name, Description and AssetType go
        /// through the mapper.
        /// </summary>
        private ProductType EfToDo(ProductTypeEF ef)
        {
            return new ProductType()
            {
                Id = ef.Id, 
                NameId = ef.NameId,
                Name = mapper.Map<Pelbefen.Domain.Entities.Translations.Translation>(ef.Name),
                DescriptionId = ef.DescriptionId,
                Description = mapper.Map<Pelbefen.Domain.Entities.Translations.Translation>(ef.Description),
                AssetTypeId = ef.AssetTypeId,
                AssetType = mapper.Map<Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType>(ef.AssetType), 
                CreatedBy = ef.CreatedBy,
                CreatedByUserId = ef.CreatedByUserId, 
                CreatedDate = ef.CreatedDate, 
                UpdatedBy = ef.UpdatedBy, 
                UpdatedByUserId = ef.UpdatedByUserId, 
                UpdatedDate = ef.UpdatedDate, 
                RemovedBy = ef.RemovedBy, 
                RemovedByUserId = ef.RemovedByUserId, 
                RemovedDate = ef.RemovedDate
        };
        }

        /// <summary>
        /// Returns filter results for specific values.
        /// </summary>
        private Expression<Func<ProductTypeEF, bool>>? FilterExpressionProvider(FilterDescriptor x)
        {
            // Upper-casing both sides makes the match case-insensitive, and a null filter value
            // becomes an empty string.
            var value = x.Value?.ToString() ?? "";
            var upperValue = value.ToString().ToUpper();
            if (x.Member == nameof(Pelbefen.Web.DTO.Product.ProductTypeDto.NameTranslated))
            {
                // Only the name entry whose language code equals the context's user language is
                // searched.
                return y => y.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(upperValue);
            }
            // Null means this provider gives no expression for the member.
            return null;
        }
    }
}
