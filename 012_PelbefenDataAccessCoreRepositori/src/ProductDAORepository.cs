/*
 * Reads products from the EF context and shapes them for list screens, protocol lists and
 * single-value lookups, on top of a generic CRUD base class. The list queries leave out
 * soft-deleted rows (those with RemovedDate set), while the id lookups and the dictionary query
 * read the whole table. Translated text is resolved inside each query by taking the entry whose
 * language code equals the context's current user language. Grid filtering and sorting on
 * translated members go through shared filter and sort providers. These providers are registered
 * on a DataFilterBuilder, which is then built against the request's DataSourceRequest before the
 * query runs.
 */
using System.Linq.Dynamic.Core;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Domain.Entities.Products;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Product;
using Pelbefen.Web.DTO.Product.Queries;
using ProductTypeDO = Pelbefen.Domain.Entities.Products.ProductType;
using Pelbefen.Utilities.DataQueries;
using TaskTemplateDefinitionDO = Pelbefen.Domain.Entities.Automation.TaskTemplateDefinitionDO;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Product is the domain type and ProductEF the stored entity that every query here starts from.
/// </summary>
public class ProductDAORepository : CRUDDAORepository<Product, ProductEF>
{
    public ProductDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Every query built through GetEntityRepository, including the base class's, starts from this
    /// set.
    /// </summary>
    protected override DbSet<ProductEF> GetEntityRepository()
    {
        return _context.Product;
    }

    /// <summary>
    /// Shared starting point for list queries: only rows never soft-deleted, with no ordering
    /// applied yet.
    /// </summary>
    public IQueryable<ProductEF> CreateBaseQueryForGetAll()
    {
        return GetEntityRepository().Where(x => !x.RemovedDate.HasValue);
    }

    public async Task<Guid?> GetFirstId()
    {
        var id = await _context.Product.Select(x => x.Id).FirstOrDefaultAsync();
        // No ordering is applied, so which id comes back is not fixed; an empty table gives
        // Guid.Empty, which is turned into null.
        return id == default(Guid) ? null : id;
    }

    public override async Task<DataAccessResult<Product>> GetAllAsync(DataQuery dataQuery)
    {
        // Newest products come first before the base class applies the data query.
        IQueryable<ProductEF> query = GetEntityRepository()
            .Where(x => !x.RemovedDate.HasValue)
            .OrderByDescending(x => x.CreatedDate);

        if (dataQuery is GetProductListQuery productDataQuery && productDataQuery.AssignedToIssueId.HasValue)
        {
            // The issue restriction only applies when the caller passed a GetProductListQuery with
            // an issue id; other query types skip it.
            query = query.Where(x => x.IssueRelation.Any(y => y.IssueId == (dataQuery as GetProductListQuery).AssignedToIssueId));
        }

        var filterBuilder = new DataFilterBuilder<ProductEF>();
        filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);

        // The builder itself is not kept afterwards, so its providers reach the query only through
        // what BuildAndApply does with the DataSourceRequest that base.GetAllAsync receives.
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        return await base.GetAllAsync(query, dataQuery);
    }

    public async Task<DataAccessResult<ProductListInlineDto>> GetAllForListAsync(DataQuery dataQuery, Guid? assetTypeId, List<Guid> productIds)
    {
        var query = CreateBaseQueryForGetAll();

        if (assetTypeId.HasValue)
        {
            query = query.Where(x => x.ProductType.AssetTypeId == assetTypeId);
        }

        // Null and empty lists both mean no id restriction, not zero results.
        if (productIds?.Any() == true)
        {
            query = query.Where(x => productIds.Contains(x.Id));
        }

        var localFilterBuilder = new DataFilterBuilder<ProductEF>()
            .AddFilterProvider((descriptor) =>
            {
                // This "Name" provider is added before the shared providers and reads
                // ConvertedValue, while the shared ones read Value. For example, "lap" becomes
                // "LAP" and matches a user-language name "Laptop".
                if (descriptor.Member == "Name")
                {
                    var v = (descriptor.ConvertedValue?.ToString() ?? "").ToUpper();
                    return (x) => x.Name.Entries.Where((x) => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text.ToUpper().Contains(v);
                }
                return null;
            });
        localFilterBuilder = ApplyDataSourceRequestFilter(localFilterBuilder);
        localFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // filteredQuery supplies the returned rows; query is kept unchanged for the count below.
        var filteredQuery = query.ApplyDataQuery(dataQuery);

        // Each row carries only the id and the name in the user language, and the list is sorted
        // by that name after the data query has been applied.
        var result =
            new DataAccessResult<ProductListInlineDto>(await filteredQuery
                .Select(x => new ProductListInlineDto
                {
                    Id = x.Id,
                    Name = x.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault().Text
                })
                .OrderBy(x => x.Name)
                .ToListAsync());

        // The total is computed separately from the returned list, by reapplying the request's
        // sorts, filters and includes to the unfiltered base query.
        result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
            .ApplyIncludes(dataQuery.With)
            .CountAsync());

        return result;
    }

    public async Task<List<ProductProtocolDto>> GetProductProtocolList(List<Guid> ids)
    {
        // Soft-deleted products are not excluded here, and ids with no matching row are simply
        // missing from the result.
        var productList = await GetEntityRepository().Where(x => ids.Contains(x.Id)).Select(x => new ProductProtocolDto
        {
            Id = x.Id,
            Name = x.Name.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text
        }).ToListAsync();

        return productList;
    }

    /// <summary>
    /// Plain values are copied directly, while the nested product type, translations, image and
    /// task template go through AutoMapper.
    /// </summary>
    private Product EfToDo(ProductEF ef)
    {
        return new()
        {
            Id = ef.Id,
            ProductTypeId = ef.ProductTypeId,
            ProductType = mapper.Map<ProductTypeDO>(ef.ProductType),
            Identifier = ef.Identifier,
            NameId = ef.NameId,
            Name = mapper.Map<Translation>(ef.Name),
            DescriptionId = ef.DescriptionId,
            Description = mapper.Map<Translation>(ef.Description),
            Status = ef.Status,
            ImageFileResourceId = ef.ImageFileResourceId,
            ImageFileResource = mapper.Map<FileResource?>(ef.ImageFileResource),
            CollectionType = ef.CollectionType,
            NetPrice = ef.NetPrice,
            GrossPrice = ef.GrossPrice,
            VATRate = ef.VATRate,
            Unit = ef.Unit,
            Vendor = ef.Vendor,
            Model = ef.Model,
            TaskTemplateDefinitionId = ef.TaskTemplateDefinitionId,
            TaskTemplateDefinition = mapper.Map<TaskTemplateDefinitionDO?>(ef.TaskTemplateDefinition),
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

    public async Task<List<int>> GetTaskTemplateDefinitionITMIdsByProducts(List<Guid> ids)
    {
        // Products without a template are skipped. The list is not keyed by product, so two
        // products sharing a template give the same ItmId twice.
        return await GetEntityRepository().Where(x => ids.Contains(x.Id) && x.TaskTemplateDefinitionId.HasValue).Select(x => x.TaskTemplateDefinition.ItmId).ToListAsync();
    }

    public async Task<Dictionary<Guid, string>> GetProductsIdWithNameDictionary()
    {
        // Reads every product, including soft-deleted ones; a product with no entry in the user
        // language maps to a null name.
        var list = await _context.Product.Select(x => new
        {
            Id = x.Id,
            Name = x.Name.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text
        }).ToListAsync();

        return list.ToDictionary(x => x.Id, x => x.Name);
    }

    public async Task<string> GetProductName(Guid productId)
    {
        // Returns null both when the product does not exist and when it has no name entry in the
        // user language.
        return await _context.Product.Where(x => x.Id == productId).Select(x => x.Name.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
    }

    public async Task<string> GetProductModel(Guid productId)
    {
        return await _context.Product.Where(x => x.Id == productId).Select(x => x.Model).FirstOrDefaultAsync();
    }

    public async Task<string> GetProductVendor(Guid productId)
    {
        return await _context.Product.Where(x => x.Id == productId).Select(x => x.Vendor).FirstOrDefaultAsync();
    }

    public async Task<string> GetProductDescription(Guid productId)
    {
        return await _context.Product.Where(x => x.Id == productId).Select(x => x.Description.Entries.FirstOrDefault(l => l.LanguageCode == _context.UserLanguage).Text).FirstOrDefaultAsync();
    }

    public async Task<Guid?> GetProductAssetTypeId(Guid productId)
    {
        // A missing product gives the default Guid, which is returned as null.
        var result = await _context.Product.Where(x => x.Id == productId).Select(x => x.ProductType.AssetTypeId).FirstOrDefaultAsync();
        return result == default(Guid) ? null : result;
    }

    /// <summary>
    /// Registers the shared translated-member filter and sort providers on the given builder and
    /// returns that same builder for chaining.
    /// </summary>
    private DataFilterBuilder<ProductEF> ApplyDataSourceRequestFilter(DataFilterBuilder<ProductEF> filterBuilder)
    {
        var filterProvider = new DataFilterBuilder<ProductEF>.FilterExpressionProvider(descriptor =>
        {
            // The raw Value is upper-cased once and reused by every case; for the product type
            // case it must be a Guid string, or Guid.Parse throws.
            var v = (descriptor.Value?.ToString() ?? "").ToUpper();
            switch (descriptor.Member)
            {
                case "HorizonFilter.ProductTypeId":
                    switch (descriptor.Operator)
                    {
                        case Kendo.Mvc.FilterOperator.IsEqualTo: return y => y.ProductTypeId == Guid.Parse(v);
                        case Kendo.Mvc.FilterOperator.IsNotEqualTo: return y => y.ProductTypeId != Guid.Parse(v);
                        // A product always has a product type id here, so IsNull matches nothing
                        // and IsNotNull matches everything.
                        case Kendo.Mvc.FilterOperator.IsNull: return y => false;
                        case Kendo.Mvc.FilterOperator.IsNotNull: return y => true;
                        default: return null;
                    }
                case "NameTranslated":
                    switch (descriptor.Operator)
                    {
                        // Contains is handled directly, and every other operator becomes "does not
                        // contain", compared upper-case against the user-language text.
                        case Kendo.Mvc.FilterOperator.Contains: return y => y.Name.Entries.First(x => (byte)x.LanguageCode == (byte)_context.UserLanguage).Text.ToUpper().Contains(v);
                        default: return y => !y.Name.Entries.First(x => (byte)x.LanguageCode == (byte)_context.UserLanguage).Text.ToUpper().Contains(v);
                    }
                case "DescriptionTranslated":
                    switch (descriptor.Operator)
                    {
                        // Same matching rule as for the name, applied to the description
                        // translation.
                        case Kendo.Mvc.FilterOperator.Contains: return y => y.Description.Entries.First(x => (byte)x.LanguageCode == (byte)_context.UserLanguage).Text.ToUpper().Contains(v);
                        default: return y => !y.Description.Entries.First(x => (byte)x.LanguageCode == (byte)_context.UserLanguage).Text.ToUpper().Contains(v);
                    }
                case "ProductType.NameTranslated":
                    switch (descriptor.Operator)
                    {
                        // Filters on the translated name of the related product type rather than
                        // the product itself.
                        case Kendo.Mvc.FilterOperator.Contains: return y => y.ProductType.Name.Entries.First(x => (byte)x.LanguageCode == (byte)_context.UserLanguage).Text.ToUpper().Contains(v);
                        default: return y => !y.ProductType.Name.Entries.First(x => (byte)x.LanguageCode == (byte)_context.UserLanguage).Text.ToUpper().Contains(v);
                    }
                default:
                    return null;
            }
        });
        // Only the three translated members get a sort expression; for any other member the
        // provider returns null.
        var sortProvider = new DataFilterBuilder<ProductEF>.SortExpressionProvider(x => x.Member switch
        {
            "NameTranslated" => y => y.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text,
            "DescriptionTranslated" => y => y.Description.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text,
            "ProductType.NameTranslated" => y => y.ProductType.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text,
            _ => null
        });
        // Both providers are added to the caller's builder, after any providers it already holds.
        filterBuilder.AddFilterProvider(filterProvider);
        filterBuilder.AddSortProvider(sortProvider);

        return filterBuilder;
    }
}
