/*
 * MediatR request by issue approval id for its acceptance form id, wrapped in ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
public class GetIssueApprovalAcceptanceFormIdQuery : IRequest<ICommandResult>
{
    public Guid IssueApprovalId { get; set; }
}
