/*
 * Narrows an entity query to the rows behind one report cell. Each method takes a base query, the
 * report id, the grouping value from the cell and a column or sub-grouping name, and returns the
 * query with extra Where clauses added. Report settings come from the stored report definition's
 * JSON data parameters, and lookup ids are read from the database context before the filter is
 * built. The returned query itself is left for the caller to run.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters;

public partial class ReportFilterBuilder
{
    public IQueryable<IssueEF> BuildSoltevoAssigneePersonIssueOpenCloseFilter(IQueryable<IssueEF> query,
        Guid reportId,
        string reportGroupingObjectId,
        string columnName)
    {
        Expression<Func<IssueEF, bool>> IssueType(Guid id) => x => x.IssueTypeId == id;

        // An empty grouping value or the literal text "null" leaves assignee null, which is still
        // passed to AssigneePerson on the next step. Any other text must parse as a GUID, or
        // Guid.Parse throws.
        Guid? assignee = null;

        if (!string.IsNullOrEmpty(reportGroupingObjectId) && reportGroupingObjectId != "null")
            assignee = Guid.Parse(reportGroupingObjectId);

        query = query.Where(IssueExpressionHelper.AssigneePerson(assignee));

        // Both the incident and the request type ids are looked up on every call, even for columns
        // that use neither. The check below throws if either system type is missing.
        var incidentId = _context.IssueType
            .Select(x => new
            {
                x.SystemTypeCode,
                x.Id
            })
            .AsNoTracking()
            .FirstOrDefault(y => y.SystemTypeCode == IssueTypeCode.Incident);

        var requestId = _context.IssueType
            .Select(x => new
            {
                x.SystemTypeCode,
                x.Id
            })
            .AsNoTracking()
            .FirstOrDefault(y => y.SystemTypeCode == IssueTypeCode.Request);

        if (incidentId == null || requestId == null)
            throw new Exception("Issue type incident or request was not found");

        if (assignee != null)
            query = query.Where(IssueExpressionHelper.AssigneePerson(assignee));

        switch (columnName)
        {
            case REPORT_FILTER_NUMBER_OF_NEW_AND_ASSIGNED_INCIDENTS:
                return query.Where(IssueType(incidentId.Id).And(
                    IssueExpressionHelper.IssueNotClosed()
                ));

            // The repeatable-incidents column, like any unknown column, gets the assignee-filtered
            // query with no type or state condition.
            case REPORT_FILTER_NUMBER_OF_REPEATABLE_INCIDENTS:
                return query;

            case REPORT_FILTER_NUMBER_OF_CLOSED_INCIDENTS:
                return query.Where(IssueType(incidentId.Id).And(IssueExpressionHelper.IssueClosed()));

            case REPORT_FILTER_NUMBER_OF_CLOSED_REQUESTS:
                return query.Where(IssueType(requestId.Id).And(IssueExpressionHelper.IssueClosed()));

            default:
                return query;
        }
    }

    public IQueryable<IssueEF> BuildIssueQuestionnaireFilledRelatedToNotFilledFilter(IQueryable<IssueEF> query,
        Guid reportId,
        string reportGroupingObjectId,
        string columnName)
    {
        Aggregate aggregateField;

        // reportId must name an existing definition, because DataParameters is read straight from
        // the FirstOrDefault result. The aggregate field is stored as text, so it is parsed to int
        // and then cast to the Aggregate enum.
        aggregateField = (Aggregate)int.Parse(JsonConvert.DeserializeObject<ReportDataParameters>(_context.ReportDefinition
                .AsNoTracking()
                .Select(x => new
                {
                    x.Id,
                    x.DataParameters
                })
                .FirstOrDefault(x => x.Id == reportId)
                .DataParameters)
            .AggregateField);

        query = ReportFilterBuilderHelper.GetGroupedQuery(query,
            aggregateField,
            reportGroupingObjectId,
            null);

        // Only the filled column adds a condition. The total column and any other name keep the
        // grouped query as it is.
        switch (columnName)
        {
            case REPORT_FILTER_QUESTIONNAIRES_FILLED:
                query = query.Where(x => x.IsQuestionnaireFill);
                break;

            case REPORT_FILTER_QUESTIONNAIRES_TOTAL_ISSUES:
                break;
        }

        return query;
    }

    public IQueryable<IssueEF> BuildIssueQuestionnaireValueFilter(IQueryable<IssueEF> query,
        Guid reportId,
        string reportGroupingObjectId,
        string columnName)
    {
        Guid attributeId;

        // CategoryField carries the attribute id wrapped in text, for example "Attribute" + GUID +
        // "Id". Stripping both words leaves the bare GUID. Hex digits never contain "Id", so the
        // id itself is not cut. Any other shape fails TryParse and throws.
        if (!Guid.TryParse(
            JsonConvert.DeserializeObject<ReportDataParameters>(_context.ReportDefinition
                    .AsNoTracking()
                    .Select(x => new
                    {
                        x.Id,
                        x.DataParameters
                    })
                    .FirstOrDefault(x => x.Id == reportId)
                    .DataParameters)
                .CategoryField.Replace("Attribute", string.Empty)
                .Replace("Id", string.Empty),
            out attributeId))
            throw new Exception(
                "[Issue questionnaire value filter] attribute param needs to be a GUID type");

        var issueIds = _context.IssueAttributeValue.Where(x => x.DefinitionId == attributeId);

        // A dictionary-valued attribute is matched on its dictionary value id, so the grouping
        // value must then be a GUID. Any other data type is matched on the stored string text.
        if (_context.AttributeDefinition
                .AsNoTracking()
                .Select(x => new
                {
                    x.Id,
                    x.DataType
                })
                .FirstOrDefault(x => x.Id == attributeId)
                .DataType == AttributeDataType.DictionaryValue)
            issueIds = issueIds.Where(y => y.DictionaryValueId == Guid.Parse(reportGroupingObjectId));
        else
            issueIds = issueIds.Where(y => y.StringValue == reportGroupingObjectId);

        // An issue is kept when its id is the ParentId of one of the matching attribute values.
        query = query.Where(x => issueIds.Select(x => x.ParentId).ToList().Contains(x.Id));

        return query;
    }

    public IQueryable<IssueWorkLogEF> BuildIssueWorkTypeWorkTimeSummaryFilter(IQueryable<IssueWorkLogEF> query,
        Guid reportId,
        string reportGroupingObjectId,
        string reportSubGroupingObjectId)
    {
        // Each filter is skipped when its value does not parse. An unparsable grouping value
        // therefore keeps every work type.
        if (Guid.TryParse(reportGroupingObjectId, out var worklogTypeId))
            query = query.Where(x =>
                x.WorklogTypeId == worklogTypeId);

        // Only the calendar date is compared, so the time of day is ignored on both sides.
        if (DateTime.TryParse(reportSubGroupingObjectId, out var workDate))
            query = query.Where(x =>
                DateOnly.FromDateTime(x.WorkDate) == DateOnly.FromDateTime(workDate));

        return query;
    }
}
