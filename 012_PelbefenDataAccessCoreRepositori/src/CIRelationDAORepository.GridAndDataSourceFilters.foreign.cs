/*
 * Builds the grid list of configuration item relations from a query object. A filter provider
 * turns each filter item, including nested "and"/"or" groups, into an expression on the relation
 * entity, and a sort provider maps sort fields to member paths. GetAllForGridAsync registers the
 * filter provider on its builder before asking for the combined filter expression. It then hides
 * System relations for callers without that access level, orders and counts the rows, and projects
 * every match into nested anonymous objects. Those rows are wrapped in a single grid DTO together
 * with paging values read from the first row.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
{

    /// <summary>
    /// Registers a sort provider that turns each sort item into a key selector. "childcistate", in
    /// any case, sorts by the child item's CIState.Key. Any other field text is parsed as a Dynamic
    /// LINQ member path on the relation entity, so "Name" becomes x =&gt; x.Name.
    /// </summary>
    private void ApplyDataSourceRequestSort(DataFilterBuilder<ConfigurationItemRelationEF> filterBuilder)
    {

        filterBuilder.AddSortProvider((sortItem) =>
        {
            Expression<Func<ConfigurationItemRelationEF, object>> filter = convertToExpression(sortItem);
            return filter;

            // Field names are compared after ToLower, so "ChildCIState" and "childcistate" take
            // the same arm.
            Expression<Func<ConfigurationItemRelationEF, object>>? convertToExpression(IDataFilterItem sortItem)
            {
                return ((DataFilterItem<object>)sortItem).Field switch
                {
                    _ when sortItem.Field.ToLower().Equals("childcistate") =>
                        DynamicExpressionParser.ParseLambda<ConfigurationItemRelationEF, object>(ParsingConfig.Default, false, @"ChildConfigurationItem.CIState.Key")
                    ,
                    _ => DynamicExpressionParser.ParseLambda<ConfigurationItemRelationEF, object>(ParsingConfig.Default, false, sortItem.Field)

                };
            }
        });
    }
    /// <summary>
    /// Builds the filter from dataQuery.Filters and takes the order direction from
    /// dataQuery.SortDirection. The access levels only decide whether System relations are visible.
    /// </summary>
    public async Task<DataAccessResult<CIRelationGridInlineDto>> GetAllForGridAsync(GetCIRelationGridInlineListQuery dataQuery, List<ConfigurationItemRelationDataAccessLevel> accessLevels)
    {

        var filterBuilder = new DataFilterBuilder<ConfigurationItemRelationEF>(dataQuery.Filters);
        var sortBuilder = new DataSortBuilder<ConfigurationItemRelationEF>(dataQuery.SortDirection);
        // The key selector is built once here and used by whichever OrderBy branch runs below.
        var orderByEntity = sortBuilder.CreateOrderKeySelector();

        const int pageIndex = 0;
        // The filter provider must be registered before GetFilterExpression is called, or the
        // custom field handling below is not used.
        ApplyDataSourceRequestFilter(filterBuilder, dataQuery.ParentCIId);

        // FilterBy receives the expression combined from every filter item, each converted by the
        // provider registered just above.
        var query = _context.ConfigurationItemRelation
            .With(dataQuery.With)
            .FilterBy(filterBuilder.GetFilterExpression());

        // Relations flagged System are hidden unless the caller holds the System access level.
        if (accessLevels.NotAny(a => a == ConfigurationItemRelationDataAccessLevel.System))
        {
            query = query.Where(a => !a.System);
        }

        // Any direction other than Descending, including an unset one, sorts ascending.
        if (sortBuilder.GetOrderDirection() == ListSortDirection.Descending)
        {
            query = query.OrderByDescending(orderByEntity);
        }
        else
        {
            query = query.OrderBy(orderByEntity);
        }

        // The count is taken on the filtered and ordered query, before the projection, so it
        // covers every match and not only the row returned.
        var count = await query.CountAsync();

        // A non-empty result makes the page size equal to the full count, so one page holds every
        // match. The fallback of 20 applies only when the count is zero.
        var pageSize = count > 0 || count == -1 ? count : 20;
        // Read once before the projection, so every projected row carries the same timestamp
        // value.
        var realTimestamp = QueryGetRealTimeStamp();

        // The page size, skip and timestamp are projected into each row so they can be read back
        // from the first row fetched below. Skip is always 0 because pageIndex is fixed at 0.
        var selectQuery = query.Select(x => new { ChildEntity = x.ChildConfigurationItem, Entity = x, RelationType = x.ConfigurationItemRelationType, Count = pageSize, Skip = pageIndex * pageSize, RealTimestamp = realTimestamp });

        // Builds the nested row shape in the database query. Each end's StatusSign is null when
        // that item has no StatusIndicator. IconImagePath is the icon file's Path followed
        // directly by its Name, so "icons/" and "link.svg" give "icons/link.svg".
        var childQuery = selectQuery.Select(x => new
        {
            Relation = new
            {
                Id = x.Entity.Id,
                IconImagePath = x.RelationType.IconFile.Path + x.RelationType.IconFile.Name,
                Name = x.RelationType.Name,
                InverseName = x.RelationType.InverseName,
                LineType = x.RelationType.LineType,
                ChildCI = new
                {
                    Id = x.ChildEntity.Id,
                    Name = x.ChildEntity.Name,
                    TypeName = x.Entity.ChildConfigurationItem.CIType.Name,
                    State = new
                    {
                        Id = x.Entity.ChildConfigurationItem.CIStateId,
                        Name = x.Entity.ChildConfigurationItem.CIState.Name,
                        Class = x.Entity.ChildConfigurationItem.CIState.CssClass,
                    },
                    StatusSign = x.Entity.ChildConfigurationItem.StatusIndicator == null ? null : new
                    {
                        Status = new {
                            Id = x.Entity.ChildConfigurationItem.StatusIndicator.StatusClassId,
                            Class = x.Entity.ChildConfigurationItem.StatusIndicator.StatusClass.CssClass,
                        },
                        Tooltip = x.Entity.ChildConfigurationItem.StatusIndicator.Hint
                    },
                    UserGroupId = x.Entity.ChildConfigurationItem.UserGroupId,
                    UserGroupName = x.Entity.UserGroup.Name
                },
                ParentCI = new
                {
                    Id = x.Entity.ParentConfigurationItem.Id,
                    Name = x.Entity.ParentConfigurationItem.Name,
                    TypeName = x.Entity.ParentConfigurationItem.CIType.Name,
                    State = new
                    {
                        Id = x.Entity.ParentConfigurationItem.CIStateId,
                        Name = x.Entity.ParentConfigurationItem.CIState.Name,
                        Class = x.Entity.ParentConfigurationItem.CIState.CssClass,
                    },
                    StatusSign = x.Entity.ParentConfigurationItem.StatusIndicator == null ? null : new
                    {
                        Status = new {
                            Id = x.Entity.ParentConfigurationItem.StatusIndicator.StatusClassId,
                            Class = x.Entity.ParentConfigurationItem.StatusIndicator.StatusClass.CssClass,
                        },
                        Tooltip = x.Entity.ParentConfigurationItem.StatusIndicator.Hint
                    },
                    UserGroupId = x.Entity.ParentConfigurationItem.UserGroupId,
                    UserGroupName = x.Entity.UserGroup.Name
                },
                Disabled = x.Entity.Disabled,
                RemovedDate = x.Entity.RemovedDate,
                System = x.Entity.System,
            },
            Parameters = new
            {
                PageSize = x.Count,
                Skip = x.Skip,
                RealTimestamp = x.RealTimestamp
            }
        });

        // Loads every projected row, because neither Skip nor Take is applied to the query.
        var items = await childQuery.ToListAsync();
        // The first row is used only as the source of the shared paging values and timestamp.
        var item = items.FirstOrDefault();


        // Every projected row is returned, wrapped in a single grid DTO whose Count is the full
        // match count; the paging values are read from the first row. For example, with 12
        // matching relations the result has PageSize 12, Skip 0, Count 12 and 12 relations in
        // Data. With no match, Data is an empty list, PageSize and Skip are 0 and RealTimestamp
        // is null.
        var allc = new DataAccessResult<CIRelationGridInlineDto>
        {
            PageSize = item?.Parameters.PageSize ?? 0,
            Skip = item?.Parameters.Skip ?? 0,
            Data = item == null ? new List<CIRelationGridInlineDto>() : new List<CIRelationGridInlineDto>
            {
                new CIRelationGridInlineDto
                {
                    Count = count,
                    Data = items.Select(i => i.Relation).ToArray()
                }
            },
            RealTimestamp = item?.Parameters.RealTimestamp
        };

        return allc;
    }

    /// <summary>
    /// Registers a filter provider that converts each filter item into a boolean expression on the
    /// relation entity. When parentCIId is given, the "parentciname", "childcistate" and
    /// "changestate" arms also require ParentConfigurationItemId == parentCIId. The default arm
    /// does not add that condition. For example, a "childcistate" item with parentCIId set keeps
    /// only relations leaving that parent whose child is in one of the selected states.
    /// </summary>
    private void ApplyDataSourceRequestFilter(DataFilterBuilder<ConfigurationItemRelationEF> filterBuilder, Guid? parentCIId = null)
    {
        filterBuilder.AddFilterProvider((filterItem) =>
        {
            // The provider returns whatever the local converter builds for the single item it
            // receives.
            Expression<Func<ConfigurationItemRelationEF, bool>> filter = convertToExpression(filterItem);
            return filter;


            // Recursive converter. An "and"/"or" group is passed to FiltersWithConversion with
            // this same function, so nested items go through the same switch before MakeExpression
            // joins them. "parentciname" runs a full-text match on the parent item's name when the
            // item is a search-text filter. "childcistate" matches the child's state key against
            // an enum list. "changestate" derives a relation state from the disabled and created
            // dates, RealTimestamp and configStaticChangeTimeframeInDays, then matches it against
            // the selected enum keys.
            Expression<Func<ConfigurationItemRelationEF, bool>>? convertToExpression(IDataFilterItem filterItem)
            {
                // Field names are matched case-insensitively. Every branch returns an expression,
                // so an unrecognised field never narrows the result unless it is an "and" or "or"
                // group.
                return ((DataFilterItem<object>)filterItem).Field switch
                {
                    _ when filterItem.Field.ToLower().Equals("parentciname") =>
                        (parentCIId == null ? ExpressionF<ConfigurationItemRelationEF>.True() : ExpressionF<ConfigurationItemRelationEF>.True().And(x => x.ParentConfigurationItemId == parentCIId)).And(
                           x =>
                        filterItem is SearchTextFilterItem<string> searchTextFilter
                        ? SearchTextFilterItem(searchTextFilter, x => x.ParentConfigurationItem.Name)
                            : ExpressionUtilBase.BoolExpression<ConfigurationItemRelationEF>(x => true)
                            ().Expand()
                        ),

                    _ when filterItem.Field.ToLower().Equals("childcistate") =>
                        (parentCIId == null ? ExpressionF<ConfigurationItemRelationEF>.True() : ExpressionF<ConfigurationItemRelationEF>.True().And(x => x.ParentConfigurationItemId == parentCIId)).And(
                          x =>
                        currentFilterItemIsAComplexFilter(filterItem)
                        ? ((IComplexDataFilterItem)filterItem).FiltersWithConversion(convertToExpression).MakeExpression()
                        : filterItem is EnumListFilterItem<ConfigurationItemStateEnum> enumtListFilter
                            ? EnumListFilterItem(enumtListFilter, x => x.ChildConfigurationItem.CIState.Key)
                            : ExpressionUtilBase.BoolExpression<ConfigurationItemRelationEF>(x => true)
                            ().Expand()
                        ),

                    _ when filterItem.Field.ToLower().Equals("changestate") =>
                        (parentCIId == null ? ExpressionF<ConfigurationItemRelationEF>.True() : ExpressionF<ConfigurationItemRelationEF>.True().And(x => x.ParentConfigurationItemId == parentCIId)).And(
                        x =>
                        currentFilterItemIsAComplexFilter(filterItem)
                        ? ((IComplexDataFilterItem)filterItem).FiltersWithConversion(convertToExpression).MakeExpression()
                        : filterItem is EnumListFilterItem<RelationStateEnum> enumtListFilter
                            ? EnumListFilterItem(enumtListFilter, x => RelationStateHelper.DefineRelationState(x.DisabledDate, x.CreatedDate, RealTimestamp, configStaticChangeTimeframeInDays))
                            : ExpressionUtilBase.BoolExpression<ConfigurationItemRelationEF>(x => true)
                            ().Expand()
                        ),

                    _ => currentFilterItemIsAComplexFilter(filterItem)
                    ? ((IComplexDataFilterItem)filterItem).FiltersWithConversion(convertToExpression).MakeExpression()
                    : ExpressionUtilBase.BoolExpression<ConfigurationItemRelationEF>(x => true)
                            ().Expand()
                };


                // Builds a full-text predicate from the item's search text and the given string
                // selector through EFFullTextSearchHelper.FullTextWhere.
                Expression<Func<ConfigurationItemRelationEF, bool>> SearchTextFilterItem(IDataFilterItem filterItem, Expression<Func<ConfigurationItemRelationEF, string>> filterEval)
                {
                    // The cast requires the item to implement ISearchTextFilterItem<string>. The
                    // only caller passes an item already matched as SearchTextFilterItem<string>.
                    var sti = (ISearchTextFilterItem<string>)filterItem;
                    string searchString = sti.SearchText;
                    return EFFullTextSearchHelper.FullTextWhere<ConfigurationItemRelationEF>(filterEval, searchString);
                }

                // Builds a predicate that matches the selected string value against the item's
                // EnumKeys. The selector is optional, so a caller can rely on the field name
                // instead.
                Expression<Func<ConfigurationItemRelationEF, bool>> EnumListFilterItem<TEnum>(EnumListFilterItem<TEnum> filterItem, Expression<Func<ConfigurationItemRelationEF, string>>? filterEval = null)
                    where TEnum : Enum
                {
                    // With no selector given, the filter item's field name is parsed as a dynamic
                    // member path on the relation entity.
                    if (filterEval == null)
                        filterEval = DynamicExpressionParser.ParseLambda<ConfigurationItemRelationEF, string>(ParsingConfig.Default, false, filterItem.Field);

                    // The same full-text helper is used, with the list of enum keys in place of a
                    // single search string.
                    return EFFullTextSearchHelper.FullTextWhere(filterEval, filterItem.EnumKeys);
                }

                // The type check ignores case, so "AND" and "Or" also count as groups.
                static bool currentFilterItemIsAComplexFilter(IDataFilterItem filterItem) => "and".Equals(filterItem.Type.ToLower()) || "or".Equals(filterItem.Type.ToLower());

            }
        });
    }
    }
