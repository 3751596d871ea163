/*
 * Fills person names, photos and timing data into issue grid rows in place, querying only for what
 * the visible columns need. FetchModelData gathers person ids from every visible person column
 * into one list, resolves them in a single Person query and then sets each row's fields from that
 * lookup. FetchSLAModelData indexes the rows by issue id and runs separate queries for
 * first-response minutes, solution minutes, customer satisfaction comments and aggregated SLA
 * status. Each step writes only into rows whose id comes back from its query, so rows without data
 * keep their earlier values.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    public async Task FetchModelData(List<string> visibleColumns, List<IssueGridInlineDto> entities)
    {
        // Ids from every visible person column share this list, so one query covers reporters,
        // authors, recipients, resumers, transfer users, cancellers and managers; duplicates are
        // removed before the query.
        List<Guid> distinctPersonIds = new List<Guid>();

        if (visibleColumns.Contains(REPORTER_NAME_ATTRIBUTE_NAME))
        {
            distinctPersonIds.AddRange(entities.Where(x => x.ReporterId.HasValue).Select(x => x.ReporterId!.Value));
        }

        if (visibleColumns.Contains(AUTHOR_NAME_ATTRIBUTE_NAME))
        {
            distinctPersonIds.AddRange(entities.Where(x => x.AuthorId.HasValue).Select(x => x.AuthorId!.Value));
        }

        if (visibleColumns.Contains(SERVICE_RECIPIENT))
        {
            distinctPersonIds.AddRange(entities.Where(x => x.ServiceRecipientId.HasValue).Select(x => x.ServiceRecipientId!.Value));
        }

        if (visibleColumns.Contains("ResumingName"))
        {
            distinctPersonIds.AddRange(entities.Where(x => x.ResumingId.HasValue).Select(x => x.ResumingId!.Value));
        }

        if (visibleColumns.Contains("JiraTransferredBy"))
        {
            distinctPersonIds.AddRange(entities.Where(x => x.JiraTransferredById.HasValue).Select(x => x.JiraTransferredById!.Value));
        }

        // Starts empty, so when the manager column is hidden the manager lookup further down never
        // matches.
        Dictionary<Guid?, Guid?> personManagers = [];
        if (visibleColumns.Contains("ReporterMangerName"))
        {
            List<Guid> reporterIds = entities.Where(x => x.ReporterId.HasValue).Select(x => x.ReporterId!.Value).ToList();
            // Each reporter is grouped with the rows that have a manager, and the first row of
            // each group supplies the manager, with no ordering applied; rows with a null manager
            // are filtered out, so every value in the dictionary has an id.
            personManagers = await _context.OrganizationPerson.Where(x => reporterIds.Contains(x.PersonId!.Value) && x.ManagerId != null).GroupBy(x => x.PersonId).Select(g => new { PersonId = g.Key, ManagerId = g.First().ManagerId }).ToDictionaryAsync(x => x.PersonId, x => x.ManagerId);
            // Manager ids join the person list so manager names come from the same Person query as
            // everyone else.
            distinctPersonIds.AddRange(personManagers.Select(x => x.Value!.Value).ToList());
        }

        if (visibleColumns.Contains("CanceledByName"))
        {
            distinctPersonIds.AddRange(entities.Where(x => x.CanceledById.HasValue).Select(x => x.CanceledById!.Value));
        }

        // With no qualifying ids, no Person query runs and the rows stay unchanged.
        if (distinctPersonIds.Any())
        {
            var distinctPersonIdsList = distinctPersonIds.Distinct();
            // The full name is built in the query as first name, a space and last name, so a first
            // name A and a last name B give "A B".
            Dictionary<Guid, (string FullName, Guid? PhotoId)> personDict = await _context.Person.Where(x => distinctPersonIdsList.Contains(x.Id)).Select(x => new { x.Id, FullName = x.FirstName + " " + x.LastName, x.PhotoFileResourceId }).ToDictionaryAsync(x => x.Id, x => new ValueTuple<string, Guid?>(x.FullName, x.PhotoFileResourceId));
            entities.ForEach(x =>
            {
                // A field is filled whenever its id is in the lookup, even when its own column is
                // hidden but another visible column put the same person into the list.
                if (x.ReporterId != null && personDict.TryGetValue(x.ReporterId!.Value, out var reporter))
                {
                    x.ReporterName100 = reporter.FullName;
                    x.ReporterPhotoId = reporter.PhotoId;
                }
                // The manager name needs two hits: the reporter must have a manager entry, and
                // that manager must have come back from the Person query.
                if (x.ReporterId != null && personManagers.TryGetValue(x.ReporterId, out var managerId) && personDict.TryGetValue(managerId!.Value, out var manager))
                {
                    x.ReporterMangerName100 = manager.FullName;
                }
                if (x.AuthorId != null && personDict.TryGetValue(x.AuthorId!.Value, out var author))
                {
                    x.AuthorName100 = author.FullName;
                    x.AuthorPhotoId = author.PhotoId;
                }
                if (x.CanceledById != null && personDict.TryGetValue(x.CanceledById!.Value, out var canceledBy))
                {
                    x.CanceledByName = canceledBy.FullName;
                    x.CanceledByPhotoId = canceledBy.PhotoId;
                }
                if (x.ServiceRecipientId != null && personDict.TryGetValue(x.ServiceRecipientId!.Value, out var serviceRecipient))
                {
                    x.ServiceRecipientName = serviceRecipient.FullName;
                    x.ServiceRecipientPhotoId = serviceRecipient.PhotoId;
                }

                if (x.ResumingId != null && personDict.TryGetValue(x.ResumingId!.Value, out var resumingName))
                {
                    x.ResumingName = resumingName.FullName;
                }

                if (x.JiraTransferredById != null && personDict.TryGetValue(x.JiraTransferredById!.Value, out var JiraTransferredBy))
                {
                    x.JiraTransferredByName = JiraTransferredBy.FullName;
                }
            });
        }

    }
    public async Task FetchSLAModelData(bool withSLA, List<string> visibleColumns, List<IssueGridInlineDto> entities)
    {
        // A null or empty list returns before any query runs.
        if (entities == null || entities.Count == 0)
        {
            return;
        }
        var issueIds = entities.Select(x => x.Id).Distinct().ToList();
        // Rows must have unique ids, since ToDictionary throws on a duplicate key; every later
        // step finds its row through this dictionary.
        var issueDict = entities.ToDictionary(x => x.Id);

        if (visibleColumns.Contains("AttentionInMins"))
        {
            // The earliest SeenOn among an issue's status rows counts as the first response.
            var result = await _context.IssueStatus.Where(x => issueIds.Contains(x.IssueId)).GroupBy(x => x.IssueId).Select(g => new { IssueFirstStatusSeenOn = g.Min(x => x.SeenOn), IssueId = g.Key }).ToDictionaryAsync(x => x.IssueId, x => x.IssueFirstStatusSeenOn);
            foreach (var item in result)
            {
                if (issueDict.TryGetValue(item.Key, out var entity))
                    entity.AttentionInMins = item.Value == default ? null : (entity.AttentionInMins = (decimal)(item.Value - entity.CreatedOn).TotalMinutes);
            }
        }
        if (visibleColumns.Contains("SolutionMin"))
        {
            var result = await _context.VIssueResolvedAtSeverityLevelMin.Where(x => issueIds.Contains(x.IssueId)).Select(x => new { SolutionMin = x.ResolvedAtMin, IssueId = x.IssueId }).ToDictionaryAsync(x => x.IssueId, x => x.SolutionMin);
            foreach (var item in result)
            {
                if (issueDict.TryGetValue(item.Key, out var entity))
                    entity.SolutionMin = item.Value;
            }
        }
        if (withSLA || visibleColumns.Contains("CustomerSatisfactionComment"))
        {
            var result = await _context.IssueCustomerSatisfaction.Where(x => issueIds.Contains(x.IsueId)).Select(x => new { x.CustomerSatisfactionComment, x.IsueId }).ToListAsync();
            // Only the distinct comment ids that are present are checked against the permitted
            // resources.
            var permitedFiles = await _resourceDAORepository.GetAllPermitedResources(result!.Where(x => x.CustomerSatisfactionComment.HasValue).Select(x => x.CustomerSatisfactionComment!.Value).Distinct());
            foreach (var item in result)
            {
                if (issueDict.TryGetValue(item.IsueId, out var entity))
                {
                    // The comment counts as existing only when it has an id and that id is in the
                    // returned permitted set; otherwise the row's comment is cleared to null.
                    entity.CustomerSatisfactionCommentExists = item.CustomerSatisfactionComment.HasValue && permitedFiles != null ? permitedFiles.Contains(item.CustomerSatisfactionComment!.Value) : false;
                    if (!entity.CustomerSatisfactionCommentExists)
                    {
                        entity.CustomerSatisfactionComment = null;
                    }
                }
            }
        }
        if (withSLA && visibleColumns != null)
        {
            (string attentionMinutesKey, string solutionMinutesSeverityLevelBasedKey) key = (string.Empty, string.Empty);
            // The visible-column check matches the element's description, while the key stored is
            // its enum member value; an empty key means that timing was not asked for.
            key.attentionMinutesKey = visibleColumns.Contains(IssueSLAStatusElement.SLAAttentionTimeMinutes.GetDescription()) ? IssueSLAStatusElement.SLAAttentionTimeMinutes.GetEnumMemberValue() : string.Empty;
            key.solutionMinutesSeverityLevelBasedKey = visibleColumns.Contains(IssueSLAStatusElement.SLASolutionTimeMinutesSeverityLevelBased.GetDescription()) ? IssueSLAStatusElement.SLASolutionTimeMinutesSeverityLevelBased.GetEnumMemberValue() : string.Empty;
            // SLA status is read only when rules are configured and at least one of the two timing
            // columns is visible.
            if (ApplicationSetting.IssueSLARules != null && ApplicationSetting.IssueSLARules.Count > 0 && (!string.IsNullOrEmpty(key.attentionMinutesKey) || !string.IsNullOrEmpty(key.solutionMinutesSeverityLevelBasedKey)))
            {
                var service = new SEPBaseService<IssueSLAStatus, long>(_context, _mapper);
                // Each key maps to the start date, service hours and minutes fields for its
                // timing, and these drive the per-record selector built next.
                Dictionary<string, Expression<Func<IssueSLAStatus, object>>[]> mappingDictionary = new()
                {
                    {
                        key.attentionMinutesKey,
                        [ x => (object)x.AttentionScheduleStartDate!, x => (object)x.ServiceHoursAttention!, x => (object)x.AttentionMins!]
                    },
                    {
                        key.solutionMinutesSeverityLevelBasedKey,
                        [x => (object) x.SolutionScheduleStartDate!, x => (object) x.ServiceHoursSolution!, x => (object) x.SolutionMins!]
                    }
                };

                // The built selector is applied to every status record of an issue to fill the
                // Rules array passed on to CombineAttributes.
                var serviceHoursExpr = service.BuildGroupBySelectSumExpression(mappingDictionary);
                // Per issue, minutes are summed only from records whose current step does not
                // resume and whose minutes are above zero; for example, attention minutes 30, 0
                // and 15 give 45 with a count of 2. Any record with an error code marks the whole
                // issue with "Error", and LastCreatedOn is the newest record's creation time.
                Dictionary<Guid, (decimal attentionMins, decimal solutionMins, IssueSLAStatusAttrs[] Attrs, DateTime? SLAStatusCalculatedOn, string? ErrorCode, int AttentionCount, int SolutionCount)> resultSLAStatus =
                    _context.IssueSLAStatus.Where(x => issueIds.Contains(x.IssueId))
                    .GroupBy(x => x.IssueId, (issueId, records) => new
                    {
                        IssueId = issueId,
                        Rules = records.Select(serviceHoursExpr).ToArray(),
                        LastCreatedOn = records.Max(x => x.CreatedOn),
                        ErrorsCount = records.Count(x => x.ErrorCode != null),
                        AttentionDone = records.Select(x => x.CurrentStep!.Resumes == false && x.AttentionMins > 0 ? x.AttentionMins : 0).Sum(),
                        SolutionDone = records.Select(x => x.CurrentStep!.Resumes == false && x.SolutionMins > 0 ? x.SolutionMins : 0).Sum(),
                        AttentionCount = records.Count(x => x.CurrentStep!.Resumes == false && x.AttentionMins > 0),
                        SolutionCount = records.Count(x => x.CurrentStep!.Resumes == false && x.SolutionMins > 0)
                    })
                    .Select(x => new
                    {
                        x.IssueId,
                        AttentionMins = (decimal)x.AttentionDone,
                        SolutionMins = (decimal)x.SolutionDone,
                        x.LastCreatedOn,
                        x.Rules,
                        x.ErrorsCount,
                        x.AttentionCount,
                        x.SolutionCount
                    })
                    .ToDictionary(x => x.IssueId, x => (x.AttentionMins, x.SolutionMins, x.Rules, (DateTime?)x.LastCreatedOn, (string?)(x.ErrorsCount > 0 ? "Error" : null), x.AttentionCount, x.SolutionCount));

                foreach (var item in resultSLAStatus)
                {
                    if (issueDict.TryGetValue(item.Key, out var entity))
                    {
                        // The combined attributes supply the inputs for both colours: the third
                        // and fourth items for attention, the fifth and sixth for solution, each
                        // paired with its own record count.
                        var combine = IssueSLAStatusService.CombineAttributes(item.Value.Attrs);
                        if (!string.IsNullOrEmpty(key.attentionMinutesKey))
                        {
                            entity.SLAAttentionTimeMinutes = item.Value.attentionMins;
                            entity.SLAAttentionTimeMinutesColor = IssueSLAStatusService.CalculateSLAColor(combine.Item3, combine.Item4, item.Value.AttentionCount);
                        }
                        if (!string.IsNullOrEmpty(key.solutionMinutesSeverityLevelBasedKey))
                        {
                            entity.SLASolutionTimeMinutesSeverityLevelBased = item.Value.solutionMins;
                            entity.SLASolutionTimeMinutesSeverityLevelBasedColor = IssueSLAStatusService.CalculateSLAColor(combine.Item5, combine.Item6, item.Value.SolutionCount);
                        }

                        // The calculation time and error mark are set for every issue with status
                        // records, whichever timing columns are visible.
                        entity.SLAStatusCalculatedOn = item.Value.SLAStatusCalculatedOn;
                        entity.SLAStatusCalculatedWithErrorId = item.Value.ErrorCode;
                    }
                }
            }
        }
        await Task.CompletedTask;
    }
}
