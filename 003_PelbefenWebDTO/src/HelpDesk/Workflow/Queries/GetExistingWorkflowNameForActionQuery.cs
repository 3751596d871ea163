/*
 * MediatR request keyed by ActionId whose handler returns a workflow name as a string.
 */
using System;
using MediatR;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

public class GetExistingWorkflowNameForActionQuery : IRequest<string>
{
    public Guid ActionId { get; set; }
}
