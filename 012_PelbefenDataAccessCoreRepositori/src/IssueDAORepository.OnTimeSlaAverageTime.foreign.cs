using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Returns one row per non-template issue that has at least one on-time SLA entry, after query
    /// filters, visibility filters and, optionally, the own-issues filter.
    /// </summary>
    public async Task<List<GetSLAAverageTimeItem>> GetSLAAverageTime(Guid? userId, DataQuery dataQuery, bool myIssues)
    {
        List<Guid>? userGroupIds = null;
        List<Guid>? userHorizon = null;

        // With no user id, both lists stay null and no group or subordinate narrowing is computed
        // for the visibility filter.
        if (userId.HasValue)
        {
            userGroupIds = await this._context.UserGroup
                .Where(x => x.UserGroupMember.Any(x => x.PersonId == userId))
                .Select(x => x.Id)
                .ToListAsync();

            var managerSubordinates = await new OrganizationPersonDAORepository(this._context, this.mapper).GetAllManagerSubordinateDictionary(new List<Guid>() { userId.GetValueOrDefault() });
            // The indexer throws if the returned dictionary has no entry for this user.
            userHorizon = managerSubordinates[userId.GetValueOrDefault()];
            // The user is taken out of their own subordinate list, so it holds only the people
            // below them.
            userHorizon.Remove(userId.GetValueOrDefault());
        }

        var attributes = await this._context.FormAttribute
                                          .Select(c => c.Attribute)
                                          .ToListAsync();

        var dataq = GetEntityRepository()
                .Where(x => !x.IsTemplate);

        var filterBuilder = new DataFilterBuilder<IssueEF>()
                .AddAttributesFilterAndSortHandlers(attributes, this._context)
                .AddIssueAssetAttributesFilterHandlers()
                .AddHorizonAttribiutesFilterHandlers();

        ApplyDataSourceRequestFilter(filterBuilder, dataQuery, false);
        // Visibility must be added to the builder before BuildAndApply, or it would not be part of
        // the applied request.
        ApplyHorizonFilter(filterBuilder, userId, userGroupIds, userHorizon);
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        dataq = dataq.ApplyDataQuery(dataQuery);

        if (myIssues)
        {
            // When userId is null this comparison matches only issues whose author or reporter is
            // also null.
            dataq = dataq.Where(c => c.AuthorId == userId || c.ReporterId == userId);
        }

        // Issues with no on-time SLA entry are excluded, so every row has at least one of the two
        // times.
        dataq = dataq.Where(x => x.IssueSLA.Where(x => x.SLAStatus == (int)SLAStatusType.OnTime).Any());

        // Each time comes from the most recently started on-time entry of its action type, and is
        // null when the issue has none of that type.
        Expression<Func<IssueEF, GetSLAAverageTimeItem>> selectExpression = x => new GetSLAAverageTimeItem()
        {
            SLAResponseTime = x.IssueSLA.Any(x =>
                x.SLAStatus == (int)SLAStatusType.OnTime
                && x.SLADefinition.SLAAction == (int)SLADefinitionTypeAction.Response
            ) ?
            (int?)x.IssueSLA.Where(x =>
                x.SLAStatus == (int)SLAStatusType.OnTime
                && x.SLADefinition.SLAAction == (int)SLADefinitionTypeAction.Response).OrderByDescending(x => x.StartDate)
                                                                                     .FirstOrDefault().ElapsedTimeInSeconds : null,
            SLAResolutionTime = x.IssueSLA.Any(x =>
                x.SLAStatus == (int)SLAStatusType.OnTime
                && x.SLADefinition.SLAAction == (int)SLADefinitionTypeAction.Resolution
            ) ?
            (int?)x.IssueSLA.Where(x =>
                x.SLAStatus == (int)SLAStatusType.OnTime
                && x.SLADefinition.SLAAction == (int)SLADefinitionTypeAction.Resolution)
                .OrderByDescending(x => x.StartDate)
                .FirstOrDefault().ElapsedTimeInSeconds : null,
            IssueCategory = (x.IssueCategoryId.HasValue ? x.IssueCategory.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text : "-"),
            AssigneeGroup = (x.AssigneeGroupId.HasValue ? x.AssigneeGroup.DisplayName ?? x.AssigneeGroup.Name : "-"),
            IssuePriority = (x.IssuePriorityId.HasValue ? x.IssuePriority.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text : "-"),
            IssueImpact = (x.IssueImpactId.HasValue ? x.IssueImpact.Name.Entries.First(y => y.LanguageCode == _context.UserLanguage).Text : "-"),
            IssuePriorityWeight = x.IssuePriorityId.HasValue ? x.IssuePriority.Weight : (int?)0,
            IssueImpactWeight = x.IssueImpactId.HasValue ? x.IssueImpact.Weight : (int?)0,
            AssigneePerson = x.IssueRelationIssue
                .Where(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .Select(y => y.Person.FirstName + " " + y.Person.LastName + " (" + y.Person.UserIdentity.FirstOrDefault().UserLogin.FirstOrDefault().Username + ")").ToList(),
            AssigneePersonId = x.IssueRelationIssue
                .Where(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee)
                .Select(y => y.Person.Id).ToList()
        };

        // This runs synchronously, unlike the awaited queries above.
        return dataq.Select(selectExpression).ToList();
    }
}
