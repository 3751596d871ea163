using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Entities.Models;
using AutoMapper.QueryableExtensions;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Gets the related issues async.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <param name="assetId">The asset identifier.</param>
        /// <returns></returns>
        public async Task<DataAccessResult<IssueRelatedIssueDto>> GetRelatedIssuesAsync(Guid? userId, Guid assetId)
        {
            // An empty query here means no paging or filter unless the category branch replaces
            // it.
            var dataQuery = new DataQuery();
            var accessLevels = new List<IssueDataAccessLevel>();
            // All attribute definitions are loaded once so each issue's attribute values can be
            // mapped by definition in the projection below.
            var fields = await context.AttributeDefinitions.ToListAsync();
            var contextEntity = await context.IssueRelationContexts.FirstOrDefaultAsync(x => x.AssetId == assetId);
            IQueryable<IssueEF> query;
            // With no relation setting for the asset, it behaves as if all issues are related.
            if (contextEntity == null || contextEntity.IssueRelationContextTypeId == (int)RelationContextType.ALL_ISSUE)
            {
                query = await CreateQueryWithAccessLevelsAsync(dataQuery, userId);
            }
            else if (contextEntity.IssueRelationContextTypeId == (int)RelationContextType.ASSETS)
            {
                // Synchronous load of the asset's category ids; they become a set filter that
                // narrows the issues by field name.
                var assetCategories = context.AssetcategoryAssets.Where(x => x.AssetId == assetId).Select(x => x.AssetCategoryId).ToList();
                dataQuery = new DataQuery(new Filter(Filtering.FIELD_NAME_FIELD, Filtering.OPERATOR_EQ, assetCategories.Select(x => x.ToString()), null, RuleType.Set));
                // Besides the category filter, only issues linked to this asset itself are kept.
                query = await CreateQueryWithAccessLevelsAsync(dataQuery, userId).ContinueWith(t => t.Result.Where(x => x.Assets.Any(y => y.AssetId == assetId)));
            }
            else
            {
                // Indicator mode: the pairings for this relation setting decide which indicators'
                // stored filter strings are applied.
                var indicatorIssuePairings = await context.IndicatorContextIssuePairings.Where(x => x.FkIssueRelationContextId == contextEntity.Id).Include(x => x.FkIndicator).ToListAsync();
                var indicatorValueIssueFilters = await context.IndicatorValueIssueFilters.Where(x => indicatorIssuePairings.Select(x=>x.FkIndicatorId).Contains(x.FkIndicatorId)).ToListAsync();
                var filterQuery = indicatorValueIssueFilters.Select(x=>x.QueryFilterString).ToArray();
                var groupedFilters =  IssueHelper.MergeWithoutIndicatorValue(filterQuery);
                // The stored filter strings become one predicate applied on top of the user's
                // access-level query; groupedFilters is not used further.
                var where = IssueHelper.ExpressionCreator(filterQuery);
                query = await CreateQueryWithAccessLevelsAsync(dataQuery, userId).ContinueWith(t => t.Result.Where(where));
            }

            // Counts the whole filtered set, not only the page returned.
            var amount = await query.CountAsync();

            // Requestor and CreatedBy are both mapped from the Requestor attribute; integer values
            // resolve to an abbreviated user name, nullable ones to the standard requestor text.
            var result = await query.Select(x => new IssueRelatedIssueDto
            {
                IssueId = x.Id,
                Requestor = AttributeMap.Run(new AttributeMapArguments<IssueEF>(
                     x.Attributes, fields, (int)DefaultAttributeDefinitions.Requestor, x, c => c.IssueId),
                    new KeyValuePair<Type, Func<string, Task<string>>>(typeof(int), t => StatusMapper.MapUserIdToFullNameAbbreviatedAsync(context, t)),
                    new KeyValuePair<Type, Func<string, string>>(typeof(int?), t => IssueMapper.StandardIssueRequestor(t, s => UserMapper.MapUserIdToFullName(context, s)))),
                ShortIssueId = x.IssueId,
                IssueTitle = AttributeMap.Run(
                    new AttributeMapArguments<IssueEF>(x.Attributes, fields, (int)DefaultAttributeDefinitions.Title, x, c => c.IssueId)),
                CreatedAt = x.CreatedAt,
                CreatedAtTime = x.CreatedAt,
                CreatedBy = AttributeMap.Run(
                    new AttributeMapArguments<IssueEF>(x.Attributes, fields, (int)DefaultAttributeDefinitions.Requestor, x, c => c.IssueId),
                    new KeyValuePair<Type, Func<string, Task<string>>>(typeof(int), t => StatusMapper.MapUserIdToFullNameAbbreviatedAsync(context, t)),
                    new KeyValuePair<Type, Func<string, string>>(typeof(int?), t => IssueMapper.StandardIssueRequestor(t, s => UserMapper.MapUserIdToFullName(context, s)))),
                TimeSpent = StatusHelper.TimeToFormat(x.StatusChanges.Sum(y => (double?)y.TimeSpent) ?? 0),
                ResponseTime = AttributeMap.Run(
                    new AttributeMapArguments<IssueEF>(x.Attributes, fields, (int)DefaultAttributeDefinitions.ResponseTime, x, c => c.IssueId),
                    new KeyValuePair<Type, Func<DateTimeOffset?, string>>(typeof(DateTimeOffset?), t => StatusHelper.DateToDaysHoursFormat(t))),
                CurrentStatus = x.CurrentStatus != null ? x.CurrentStatus.IssueStatus : "",
                IssueTypeId = x.IssueType != null ? x.IssueType.Id : -1,
                SubIssueTypeId = x.SubIssueType != null ? x.SubIssueType.Id : -1,
                IssueType = x.IssueType != null ? x.IssueType.Name : "",
                SubIssueType = x.SubIssueType != null ? x.SubIssueType.Name : "",
                SubCategory = x.SubIssueCategory != null ? x.SubIssueCategory.Title : null,
                FieldValues = AttributeMap.RunDynamicMap<IssueEF>(x.Attributes, fields, "Id", x, c => c.IssueId).ToDictionary(z => z.FieldDefinition.FieldName, z => z.Value),
                Assets = x.Assets.Where(y => y.AssetId == assetId).Select(y => new IssueAssetDto
                {
                    AssetId = y.Asset.Id,
                    AssetName = y.Asset.AssetAssetcategories.FirstOrDefault(aac => aac.IsPrimary)!.AssetCategory.Name,
                    Identifier = y.Asset.ExternalReference,
                    Latitude = 0,
                    Longitude = 0,
                    IsPrimary = y.IsPrimary
                }).ToList()
            }).ToListAsync();

            // Page number is SkipIndex / Take + 1, so SkipIndex 40 with Take 20 gives page 3; with
            // no Take set, the divisor falls back to 1 and the page size reported is 0.
            return new DataAccessResult<IssueRelatedIssueDto>(
                result,
                amount,
                ((dataQuery?.SkipIndex ?? 0) / (dataQuery?.Take ?? 1)) + 1,
                dataQuery?.Take ?? 0);
        }
    }
}
