/*
 * MediatR request keyed by an access key string and a tenant id instead of an issue id. Its
 * handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueAttributeWidgetAnonymouslyQuery : IRequest<ICommandResult>
{
    public string AccessKey { get; set; }
    public Guid TenantId { get; set; }
}
