using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    public async Task<DataAccessResult<PlannedChangesDto>> GetAllPlannedChangesAsync(DataQuery dataQuery, Guid? userIdentityId = null, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel> accessLevels = null, DateTime? startDate = null, DateTime? endDate = null, List<Guid> configurationItemFilter = null)
    {
        var dar = new DataAccessResult<PlannedChangesDto>();

        try
        {
            var resultPage = new PlannedChangesDto();

            var notClosedOrCanceledIssues = GetEntityRepository().Where(x => !x.IsDeleted
                                                                          && x.CompletedIssueStatus == null
                                                                          && x.IssueCategory.SystemCode == IssueCategoryCode.ServiceRequest);

            // Collects the ids of planned changes that have at least one step with a planned start
            // date. Materialised with ToList, so the filter below sends these ids to the database
            // as a list of values.
            var notClosedOrCanceledPlanIds = notClosedOrCanceledIssues
                .Where(issue => issue.IssuePlannedChange != null
                             && issue.IssuePlannedChange.IssuePlannedChangeExecutionPrerequisite != null
                             && issue.IssuePlannedChange.IssuePlannedChangeExecutionPrerequisite.Any())
                .SelectMany(issue => issue.IssuePlannedChange.IssuePlannedChangeExecutionPrerequisite
                    .Where(param => param.PlannedStartDate != null)
                    .Select(param => param.IssuePlannedChangeId))
                .Distinct()
                .ToList();

            // Repeats the open-issue and category checks on the planned change's own issue. It
            // adds the rule that only high-priority issues are returned.
            Expression<Func<IssuePlannedChangeEF, bool>> plannedChangeFilter = x =>
                x.IsDeleted == false
                && notClosedOrCanceledPlanIds.Contains(x.Id)
                && x.Issue.IssueCategory.SystemCode == IssueCategoryCode.ServiceRequest
                && x.Issue.CompletedIssueStatusId == null
                && x.Issue.IssuePriorityId.HasValue
                && x.Issue.IssuePriority.SystemCode == PriorityCode.High;

            // ConfigurationItemFilter is copied into every row as given. No filtering on it
            // happens here.
            var query = GetInnerDataAsQueryable<IssuePlannedChangeEF, PlannedChangesDto.PlannedChangeDto>(_context.IssuePlannedChange.Where(plannedChangeFilter), dataQuery, d => new PlannedChangesDto.PlannedChangeDto()
            {
                Id = d.Id,
                Issue = new IssueForListDto()
                {
                    Id = d.Issue.Id,
                    Title = d.Issue.Title,
                    Description = d.Issue.Description,
                    IssueCategory = new IssueCategoryDto()
                    {
                        Id = d.Issue.IssueCategory.Id,
                        Title = d.Issue.IssueCategory.Title,
                        SystemCode = d.Issue.IssueCategory.SystemCode,
                    },
                },
                PlannedChangeSchedulingStatus = new IssuePlannedChangeStatusDto()
                {
                    Id = d.PlannedChangeSchedulingStatus.Id,
                    Title = d.PlannedChangeSchedulingStatus.Title,
                    SystemCode = d.PlannedChangeSchedulingStatus.SystemCode,
                },
                IssuePlannedChangeExecutionPrerequisite = d.IssuePlannedChangeExecutionPrerequisite.Select(prp => new IssuePlannedChangeExecutionPrerequisiteDto()
                {
                    Id = prp.Id,
                    Title = prp.Title,
                    PlannedStartDate = prp.PlannedStartDate,
                    PlannedEndDate = prp.PlannedEndDate,
                    ActualStartOfExecution = prp.ActualStartOfExecution,
                    ActualEndOfExecution = prp.ActualEndOfExecution,
                    SortOrder = prp.SortOrder,
                }).ToList(),
                ConfigurationItemFilter = configurationItemFilter
            });

            // The date range is applied here, in memory, after the projection: a row is kept when
            // at least one prerequisite has a start date and lies inside the range. Only the date
            // parts are compared, so an endDate of 10 March keeps a step ending at 23:00 that day.
            // A step with a start date but no end date reaches PlannedEndDate.Value when endDate
            // is set.
            var queryList = await query
                .Where(x => x.IssuePlannedChangeExecutionPrerequisite.Count > 0
                            && x.IssuePlannedChangeExecutionPrerequisite.Any(param => param.PlannedStartDate != null
                                                                                      && (startDate == null || param.PlannedStartDate.Value.Date >= startDate.Value.Date)
                                                                                      && (endDate == null || param.PlannedEndDate.Value.Date <= endDate.Value.Date)))
                .OrderBy(x => x.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedStartDate)
                .ToListAsync();

            DataQuery.Sorting remainingSortingTerms = null;
            // Only the first sort whose field starts with IssuePlannedChangeExecutionPrerequisite
            // decides the branch. The comparison ignores case, so
            // "issueplannedchangeexecutionprerequisite.Title" also matches.
            var sortingTerm = dataQuery.Sorts != null ? dataQuery.Sorts.Where(w => w.fieldName.StartsWith("IssuePlannedChangeExecutionPrerequisite", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault() : null;

            if (sortingTerm != null)
            {
                // Each case only builds a delegate that reorders queryList. ModifySortingTerms
                // decides whether and how it is applied to the matching sort terms.
                Action<DataQuery.Filtration> action;
                // Any dir other than "desc", in any case, gives ascending order.
                var descending = sortingTerm.dir.ToLower() == "desc";
                switch (sortingTerm.fieldName.ToLower())
                {
                    case "issueplannedchangeexecutionprerequisite.title":
                        {
                            if (descending)
                            {
                                // Sorts on the first prerequisite of each row only. Rows without
                                // prerequisites sort on an empty title because of the ?? fallback.
                                action = f => queryList = queryList
                                        .OrderByDescending(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().Title ?? string.Empty).ToList();
                            }
                            else
                            {
                                action = f => queryList = queryList
                                        .OrderBy(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().Title ?? string.Empty).ToList();
                            }
                            break;
                        }
                    case "issueplannedchangeexecutionprerequisite.plannedstartdate":
                        {
                            if (descending)
                            {
                                action = f => queryList = queryList
                                        .OrderByDescending(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedStartDate)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedEndDate)
                                        .ToList();
                            }
                            else
                            {
                                // The tie-break on end date is descending in both directions. The
                                // same pattern is used in the date cases below, so reversing the
                                // main direction does not reverse the tie-break.
                                action = f => queryList = queryList
                                        .OrderBy(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedStartDate)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedEndDate)
                                        .ToList();
                            }
                            break;
                        }
                    case "issueplannedchangeexecutionprerequisite.plannedenddate":
                        {
                            if (descending)
                            {
                                action = f => queryList = queryList
                                        .OrderByDescending(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedEndDate)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedStartDate)
                                        .ToList();
                            }
                            else
                            {
                                action = f => queryList = queryList
                                        .OrderBy(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedEndDate)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().PlannedStartDate)
                                        .ToList();
                            }
                            break;
                        }
                    case "issueplannedchangeexecutionprerequisite.actualstartofexecution":
                        {
                            if (descending)
                            {
                                action = f => queryList = queryList
                                        .OrderByDescending(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualStartOfExecution)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualEndOfExecution)
                                        .ToList();
                            }
                            else
                            {
                                action = f => queryList = queryList
                                        .OrderBy(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualStartOfExecution)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualEndOfExecution)
                                        .ToList();
                            }
                            break;
                        }
                    case "issueplannedchangeexecutionprerequisite.actualendofexecution":
                        {
                            if (descending)
                            {
                                action = f => queryList = queryList
                                        .OrderByDescending(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualEndOfExecution)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualStartOfExecution)
                                        .ToList();
                            }
                            else
                            {
                                action = f => queryList = queryList
                                        .OrderBy(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualEndOfExecution)
                                        .ThenByDescending(f => f.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().ActualStartOfExecution)
                                        .ToList();
                            }
                            break;
                        }
                    case "issueplannedchangeexecutionprerequisite.sortorder":
                        {
                            if (descending)
                            {
                                // A missing SortOrder counts as 0, so those rows sit next to rows
                                // whose SortOrder is 0.
                                action = f => queryList = queryList
                                        .OrderByDescending(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().SortOrder ?? 0).ToList();
                            }
                            else
                            {
                                action = f => queryList = queryList
                                        .OrderBy(s => s.IssuePlannedChangeExecutionPrerequisite.FirstOrDefault().SortOrder ?? 0).ToList();
                            }
                            break;
                        }
                    default:
                        {
                            // An unknown prerequisite field is copied back onto the term
                            // unchanged, so it can stay among the remaining sorts and be applied
                            // by Sorted later.
                            action = f =>
                            {
                                f.fieldName = sortingTerm.fieldName;
                                f.dir = sortingTerm.dir;
                            };
                            break;
                        }
                }

                remainingSortingTerms = ModifySortingTerms(dataQuery.Sorts.Where(w => w.fieldName.StartsWith("IssuePlannedChangeExecutionPrerequisite", StringComparison.InvariantCultureIgnoreCase)).ToList(), action);

                // Whatever ModifySortingTerms returns replaces the request's sorts, ordered by
                // sortingLevel. An empty result becomes null, so the later Sorted step is skipped.
                // This changes the dataQuery passed in by the caller.
                dataQuery.Sorts = remainingSortingTerms?.Any() == true ? remainingSortingTerms.OrderBy(x => x.sortingLevel).ToList() : null;
            }

            // Counted after the date filter and before paging, so MaxItemCount is the total number
            // of matches, not the size of the page.
            var queryCount = queryList.Count;

            // The full list is cut to one page only when Skip and Take are both set and at least
            // Take rows matched. Otherwise every row is returned. For example, with Take 20 and 15
            // matches, all 15 are returned even if Skip is 20.
            if (dataQuery.Skip.HasValue && dataQuery.Take.HasValue && queryCount >= dataQuery.Take.Value)
            {
                queryList = queryList.Skip(dataQuery.Skip.Value).Take(dataQuery.Take.Value).ToList();
            }

            // Runs only when the sorts still contain a term. It reads Take.Value without checking
            // it, so it needs Take set whenever Sorts is non-empty. It sorts only the page already
            // cut, so those terms order rows within the page, not across the whole result.
            if (dataQuery.Sorts?.Any() == true && queryCount >= dataQuery.Take.Value)
            {
                queryList = await queryList.Sorted(dataQuery.Sorts).ToListAsync();
            }

            queryList.ForEach(x =>
            {
                if (x.IssuePlannedChangeExecutionPrerequisite.Any())
                {
                    // Steps without a planned start date are removed only after sorting and
                    // paging, so the sort keys above could come from steps that are no longer
                    // shown.
                    x.IssuePlannedChangeExecutionPrerequisite.RemoveWhere(y => !y.PlannedStartDate.HasValue);
                }
                else
                {
                    // A row with no steps gets one all-null placeholder, so callers always find at
                    // least one entry in the list.
                    x.IssuePlannedChangeExecutionPrerequisite = new List<IssuePlannedChangeExecutionPrerequisiteDto>()
                    {
                        new IssuePlannedChangeExecutionPrerequisiteDto()
                        {
                            PlannedStartDate = null,
                            PlannedEndDate = null,
                            ActualStartOfExecution = null,
                            ActualEndOfExecution = null,
                            SortOrder = null,
                        },
                    };
                }
            });

            resultPage.Data = queryList;
            resultPage.MaxItemCount = queryCount;

            dar.ReturnedObject = resultPage;
        }
        catch (Exception ex)
        {
            // Any failure is returned as an error on the result instead of being thrown.
            // ReturnedObject stays unset.
            dar.AddError("GetAllPlannedChangesAsync", ex.Message);
        }

        return dar;
    }

    public async Task<int> GetAllOpenedIssuesAssigneToPerson_Count(Guid personId)
    {
        // Counts assignee links to issues that are not closed, not deleted, not cancelled and not
        // waiting for approval. An issue without a completed status still counts.
        return await _context.IssueRelation.CountAsync(x => x.PersonId == personId && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee && !x.Issue.ClosedDate.HasValue && !x.Issue.IsDeleted && (!x.Issue.CompletedIssueStatus.SystemCode.HasValue || x.Issue.CompletedIssueStatus.SystemCode != CompletedIssueStatusCode.Cancelled) && x.Issue.IssueWorkflowStatus.SystemCode != IssueWorkflowStatusCode.WaitingForApproval);
    }
}
