/*
 * Serves an issue's attribute widget to a caller authorised by an access key rather than by
 * per-issue permissions. The key arrives Base64Url-encoded and is decoded in place on the request.
 * A context for request.TenantId is then created through DAOContextFactory in the caller's
 * language. IssueAccessKeyService resolves the key to an issue id for that tenant. If no id is
 * found the result is Forbidden; otherwise the widget is loaded using the calling user's agent
 * flag.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.BusinessLogic.HelpDesk.Services;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetIssueAttributeWidgetAnonymouslyQueryHandler
    : IRequestHandler<GetIssueAttributeWidgetAnonymouslyQuery, ICommandResult>
{
    private readonly DAOContextFactory contextFactory;
    private readonly ICallingUserService callingUserService;

    public GetIssueAttributeWidgetAnonymouslyQueryHandler(
        DAOContextFactory contextFactory,
        IMapper mapper,
        ICallingUserService callingUserService)
    {
        this.contextFactory = contextFactory;
        this.callingUserService = callingUserService;
    }
	
    public async System.Threading.Tasks.Task<ICommandResult> Handle(GetIssueAttributeWidgetAnonymouslyQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // The request itself is modified, so anything that reads AccessKey after this point sees
        // the decoded value.
        request.AccessKey = Base64UrlEncoder.Decode(request.AccessKey);
        // This method creates the context and disposes it when Handle returns, so every query on
        // it must be awaited before returning.
        using var context = contextFactory.CreateContextForHorizon(request.TenantId, callingUserService.UserLanguage);

        var issueId = await IssueAccessKeyService.ResolveIssueIdAsync(context, request.TenantId, request.AccessKey);
        // Without a resolved id nothing is read from the issue, and the caller gets Forbidden
        // rather than an empty widget.
        if (!issueId.HasValue)
        {
            return new CommandResult(Utilities.ResultStatus.Forbidden);
        }

        return new CommandResult(await context.IssueRepository.GetIssueAttributeWidget(issueId.Value, callingUserService.UserIsAgent()));
    }
}
