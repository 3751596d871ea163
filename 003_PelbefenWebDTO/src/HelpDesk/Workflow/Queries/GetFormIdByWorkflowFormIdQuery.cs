/*
 * MediatR request that takes a workflow form Id; the reply is wrapped in ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
public class GetFormIdByWorkflowFormIdQuery : IRequest<ICommandResult>
{
    public Guid Id { get; set; }
}
