/*
 * Create request for one priority-matrix entry, linking optional impact, urgency and priority IDs.
 */
using System;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;

public class CreateIssuePriorityMatrixCommand : CreateCommand
{ 
    public Guid? IssueImpactId { get; set; }  
    public Guid? IssueUrgencyId { get; set; }  
    public Guid? IssuePriorityId { get; set; }
}
