using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using LinqKit;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
   /// <summary>
   /// Loads one row per visible issue that has at least one unfinished SLA past its duration.
   /// Grouping fields are filled only when aggregate or subAggregate selects them, otherwise left
   /// null.
   /// </summary>
   public async Task<List<ServiceDeskReportSLADataItem>> GetAllForSLAReportAsync(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels, int aggregate, int? subAggregate)
   {
      var query = await CreateBaseQueryForGetAll(dataQuery, userId, myIssues, accessLevels);

      // Each grouping field is included when either the main or the secondary grouping code
      // matches, so asking for the same code twice has the same effect as asking once.
      var issueTypeAggregate = aggregate == 10 || (subAggregate.HasValue && subAggregate.Value == 10);
      var issueCategoryAggregate = aggregate == 5 || (subAggregate.HasValue && subAggregate.Value == 5);
      var issuePriorityAggregate = aggregate == 8 || (subAggregate.HasValue && subAggregate.Value == 8);
      var issueImpactAggregate = aggregate == 9 || (subAggregate.HasValue && subAggregate.Value == 9);
      var issueAssigneePersonAggregate = aggregate == 6 || (subAggregate.HasValue && subAggregate.Value == 6);
      var issueAssigneeGroupAggregate = aggregate == 7 || (subAggregate.HasValue && subAggregate.Value == 7);
      var issueReporterCompanyAggregate = aggregate == 11 || (subAggregate.HasValue && subAggregate.Value == 11);
      var issueReporterPersonAggregate = aggregate == 13 || (subAggregate.HasValue && subAggregate.Value == 13);

      // An SLA counts as breached only when elapsed time strictly exceeds its duration and its
      // status is not 2. Elapsed equal to duration is not a breach. The same test is repeated per
      // action below so the two flags agree with this filter.
      var issueSLAIssueQueriable = query.Where(x => x.IssueSLA.Any(x => x.ElapsedTimeInSeconds > x.DurationInSeconds && x.SLAStatus != 2)).ApplyDataQuery(dataQuery);
      // The projection runs in the database, so the flags are evaluated in SQL. The weights fall
      // back to 0 rather than null when their grouping is off or the id is missing.
      var items = await issueSLAIssueQueriable.Select(x => new ServiceDeskReportSLADataItem
      {
         IssueTypeId = issueTypeAggregate ? x.IssueTypeId : null,
         SLAExpiredInResponse = x.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)Pelbefen.Shared.IssueSLAAction.ResponseUpdate && x.ElapsedTimeInSeconds > x.DurationInSeconds && x.SLAStatus != 2),
         SLAExpiredInResolution = x.IssueSLA.Any(x => (int)x.SLADefinition.SLAAction == (int)Pelbefen.Shared.IssueSLAAction.ResolutionUpdate && x.ElapsedTimeInSeconds > x.DurationInSeconds && x.SLAStatus != 2),
         IssueCategoryId = issueCategoryAggregate ? x.IssueCategoryId : null,
         AssigneeGroupId = issueAssigneeGroupAggregate ? x.AssigneeGroupId : null,
         IssuePriorityId = issuePriorityAggregate ? x.IssuePriorityId : null,
         IssueImpactId = issueImpactAggregate ? x.IssueImpactId : null,
         IssuePriorityWeight = issuePriorityAggregate && x.IssuePriorityId.HasValue ? (int?)x.IssuePriority.Weight : 0,
         IssueImpactWeight = issueImpactAggregate && x.IssueImpactId.HasValue ? (int?)x.IssueImpact.Weight : 0,
         ReporterCompany = issueReporterCompanyAggregate ? x.ReporterCompany : null,
         AssigneePersonIds = issueAssigneePersonAggregate ? x.IssueRelationIssue.Where(y => y.PersonId.HasValue && y.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.PersonId.Value).ToList() : null,
         ReporterPersonId = issueReporterPersonAggregate ? x.Reporter.Id : null
      }).ToListAsync();
      return items;
   }
}
