/*
 * MediatR request that carries a token string plus optional tenant and approval ids, answered with
 * an ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
public class GetIssueApprovalResultAnonymousQuery : IRequest<ICommandResult>
{
    public string Token { get; set; }
    public Guid? TenantId { get; set; }

    public Guid? ApprovalId { get; set; }
}
