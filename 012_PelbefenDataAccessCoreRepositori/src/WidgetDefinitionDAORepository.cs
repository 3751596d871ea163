/*
 * Reads widget definitions from the EF context and returns them through the CRUD base repository's
 * GetAllAsync. The two type-filtered methods pass a predicate query straight to the base, and one
 * of them also loads title translations. The list method builds an IQueryable step by step: the
 * access-level specification first, then a module or single-type restriction, then the exclusion
 * of definitions already placed on one dashboard, and finally sort and filter mappings for
 * translated columns. The finished query then goes to the base GetAllAsync.
 */
using AutoMapper;
using Kendo.Mvc;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Specifications.WidgetDefinitions;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Dashboards;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class WidgetDefinitionDAORepository : CRUDDAORepository<WidgetDefinition, WidgetDefinitionEF>
{
    public WidgetDefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Exposes the same DbSet that GetEntityRepository returns.
    /// </summary>
    public DbSet<WidgetDefinitionEF> Entity => _context.WidgetDefinition;

    protected override DbSet<WidgetDefinitionEF> GetEntityRepository()
    {
        return _context.WidgetDefinition;
    }

    public virtual Task<DataAccessResult<WidgetDefinition>> GetAllWithWidgetTypesWithTitlesAsync(
        List<string> widgetTypes, DataQuery dataQuery)
    {
        // Same as GetAllWithWidgetTypesAsync, except that Title.Entries are loaded so translated
        // titles come back with each definition.
        return GetAllAsync(_context.WidgetDefinition.Include(x => x.Title.Entries).Where(x => widgetTypes.Contains(x.Type)), dataQuery);
    }

    public virtual Task<DataAccessResult<WidgetDefinition>> GetAllWithWidgetTypesAsync(
        List<string> widgetTypes, DataQuery dataQuery)
    {
        return GetAllAsync(_context.WidgetDefinition.Where(x => widgetTypes.Contains(x.Type)), dataQuery);
    }

    public async Task<DataAccessResult<WidgetDefinition>> GetAllAsync(
        GetWidgetDefinitionListQuery dataQuery,
        List<WidgetDefinitionDataAccessLevel> accessLevels)
    {
        // The access specification is applied first, so every later Where only narrows the set the
        // caller may already see.
        var query = GetEntityRepository()
            .Include(x => x.Title.Entries)
            .Where(new WidgetDefinitionAccessibleSpecification(accessLevels).ToExpression());

        // If a module is given, automatically only use the selected ones for the module.
        if (dataQuery.Module.HasValue)
        {
            // Module takes precedence: if both Module and WidgetType are set, WidgetType is
            // ignored and the types come from WidgetType.GetAll for that module and system type
            // code.
            var limitWidgetTypes = WidgetType.GetAll(dataQuery.Module, dataQuery.SystemTypeCode).ToList();
            query = query.Where(x => limitWidgetTypes.Contains(x.Type));
        }
        else if (!string.IsNullOrWhiteSpace(dataQuery.WidgetType))
        {
            // A one-element list keeps the Contains translation shape identical to the module
            // branch.
            var limitWidgetTypes = new List<string>(1) { dataQuery.WidgetType };
            query = query.Where(x => limitWidgetTypes.Contains(x.Type));
        }

        // SPECIAL CASE: If an exact custom dashboard should be given, then exclude its current components.
        if (dataQuery.ExcludeDashboardId != null)
        {
            // Unlike the rest of the query, this dashboard lookup runs immediately so its widget
            // definition ids can be captured as a local list.
            var dashboard = await _context.Dashboard.Include(x => x.Widgets).ThenInclude(x => x.Definition)
                .Where(x => x.Id == dataQuery.ExcludeDashboardId.Value).FirstOrDefaultAsync();
            var excludedDefinitions = dashboard.Widgets.Select(x => x.DefinitionId).ToList();
            query = query.Where(x => !excludedDefinitions.Contains(x.Id));
        }

        new DataFilterBuilder<WidgetDefinitionEF>()
            .AddSortProvider((sort) =>
            {
                if (sort.Member == (nameof(Pelbefen.Web.DTO.Core.WidgetDefinition.WidgetDefinitionDto.TitleTranslated)))
                {
                    // Sorting on the DTO's TitleTranslated column is translated to the title entry
                    // in the context's current user language.
                    return c => c.Title.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage)!.Text;
                }

                if (sort.Member == "TypeTranslated")
                {
                    // TypeTranslated is sorted by the raw Type value.
                    return c => c.Type;
                }
                return null;
            })
            .AddFilterProvider((filter) =>
            {
                if (filter.Member == (nameof(Pelbefen.Web.DTO.Core.WidgetDefinition.WidgetDefinitionDto.TitleTranslated)))
                {
                    // The TitleTranslated filter is a case-insensitive substring match, done by
                    // lowercasing both the stored text and the filter value.
                    return c =>
                        c.Title.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage)!.Text.ToLower()
                            .Contains((filter.Value.ToString()).ToLower());
                }
                return null;
            })
            .BuildAndApply(dataQuery.DataSourceRequest);

        return await base.GetAllAsync(query, dataQuery);
    }
}
