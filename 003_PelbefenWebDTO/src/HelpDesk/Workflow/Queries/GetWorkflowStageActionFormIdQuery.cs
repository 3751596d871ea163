/*
 * MediatR request that takes an issue workflow stage action id; its form id reply is wrapped in
 * ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
public class GetWorkflowStageActionFormIdQuery : IRequest<ICommandResult>
{
    public Guid IssueWorkflowStageActionId { get; set; }
}
