/*
 * Holds one assignee's counts of new and assigned incidents, repeatable assigned incidents, closed
 * incidents and closed requests. The person id is nullable, so a row can carry no id.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Reports.ReportData;

public class SoltevoAssigneePersonIssueOpenCloseReportDto : BaseDto
{
    public SoltevoAssigneePersonIssueOpenCloseReportDto()
    {

    }
    public string? AssigneePerson { get; set; }
    public Guid? AssigneePersonId { get; set;}
    public int NumberOfNewAndAssignedIncidents { get; set; }

    public int NumberOfAssignedRepeatableIncidents { get; set;}
    public int NumberOfClosedIncidents { get; set; }
    public int NumberOfClosedRequests { get; set; }
}
