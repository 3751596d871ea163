/*
 * MediatR request that pairs an issue stage action Id with a PersonId; the handler answers with a
 * plain bool.
 */
using System;
using MediatR;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
public class IsIssueWorkflowStageActionAssignedToPersonQuery : IRequest<bool>
{
    public Guid Id { get; set; }
    public Guid PersonId { get; set; }
}
