/*
 * Reads and updates warehouse rows through Entity Framework for the Warehouse domain type,
 * building on the generic CRUD repository. Listing drops soft-deleted rows and registers filter
 * and sort providers that resolve the translated name and description in the current user's
 * language before handing the query to the base class. Two further methods manage the
 * default-warehouse flag: one clears it on every other row in a single database update, and the
 * other reads the current default's id.
 */
using Microsoft.EntityFrameworkCore;
using Kendo.Mvc;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Warehouses;
using AutoMapper;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Helpers;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public class WarehouseDAORepository : CRUDDAORepository<Warehouse, WarehouseEF>
{
    public WarehouseDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

    protected override DbSet<WarehouseEF> GetEntityRepository() => _context.Warehouse;

    public override async Task<DataAccessResult<Warehouse>> GetAllAsync(DataQuery dataQuery)
    {
        // Rows whose RemovedDate is set count as removed and never reach the listing.
        var entities = GetEntityRepository().Where(x => !x.RemovedDate.HasValue);
        DataFilterBuilder<WarehouseEF> filterBuilder = new DataFilterBuilder<WarehouseEF>();
        filterBuilder = ApplyDataSourceRequestFilter(filterBuilder);
        // The builder gets the request's filters and sorts before the base query runs.
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
        return await base.GetAllAsync(entities, dataQuery);
    }

    /// <summary>
    /// Copies each column one to one and maps the Name and Description translations through
    /// AutoMapper.
    /// </summary>
    private Warehouse EfToDo(WarehouseEF ef)
    {
        return new Warehouse()
        {
            Id = ef.Id,
            NameId = ef.NameId,
            Name = mapper.Map<Domain.Entities.Translations.Translation>(ef.Name),
            DescriptionId = ef.DescriptionId,
            Description = mapper.Map<Domain.Entities.Translations.Translation>(ef.Description),
            Code = ef.Code,
            CreatedBy = ef.CreatedBy,
            CreatedByUserId = ef.CreatedByUserId,
            CreatedDate = ef.CreatedDate,
            UpdatedBy = ef.UpdatedBy,
            UpdatedByUserId = ef.UpdatedByUserId,
            UpdatedDate = ef.UpdatedDate,
            RemovedBy = ef.RemovedBy,
            RemovedByUserId = ef.RemovedByUserId,
            RemovedDate = ef.RemovedDate,
        };
    }

    private DataFilterBuilder<WarehouseEF> ApplyDataSourceRequestFilter(DataFilterBuilder<WarehouseEF> filterBuilder)
    {
        filterBuilder.AddFilterProvider(
            new DataFilterBuilder<WarehouseEF>.FilterExpressionProvider(x =>
            {
                // A null filter value becomes an empty string, and the value is upper-cased so
                // that matching ignores case; for example, "cab" becomes "CAB" and matches the
                // text "Cabinet".
                string val = (x.Value?.ToString() ?? "").ToUpper();
                if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseDto.NameTranslated))
                {
                    // Only Contains keeps rows that match; any other operator on this column keeps
                    // the rows that do not contain the value.
                    if (x.Operator == FilterOperator.Contains)
                        return y => y.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(val);
                    else
                        return y => !y.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(val);
                }
                if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseDto.DescriptionTranslated))
                {
                    if (x.Operator == FilterOperator.Contains)
                        return y => y.Description.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(val);
                    else
                        return y => !y.Description.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(val);
                }
                // Returning null means this provider adds no expression for that member.
                return null;
            })
        );
        filterBuilder.AddSortProvider(
            new DataFilterBuilder<WarehouseEF>.SortExpressionProvider(x =>
            {
                // Sorting uses the entry text in the user's language.
                if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseDto.NameTranslated))
                    return y => y.Name.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;
                if (x.Member == nameof(Pelbefen.Web.DTO.Warehouse.WarehouseDto.DescriptionTranslated))
                    return y => y.Description.Entries.First(x => x.LanguageCode == _context.UserLanguage).Text;
                return null;
            })
        );

        return filterBuilder;
    }

    public async Task<int> ResetWarehouseDefaultForAllWarehouseWithoutOne(Guid id)
    {
        // Runs as one UPDATE in the database without loading entities, and returns the number of
        // rows changed; removed rows are updated too.
        return await _context.Warehouse.Where(x => x.Id != id).ExecuteUpdateAsync(s => s.SetProperty(x => x.IsDefault, false));
    }

    public async Task<Guid?> GetDefaultWarehouseId()
    {
        var id = await _context.Warehouse.Where(x => x.IsDefault).Select(x => x.Id).FirstOrDefaultAsync();
        // FirstOrDefaultAsync on a Guid yields Guid.Empty when no row is flagged, which is turned
        // into null here.
        return id != Guid.Empty ? id : null;
    }
}
