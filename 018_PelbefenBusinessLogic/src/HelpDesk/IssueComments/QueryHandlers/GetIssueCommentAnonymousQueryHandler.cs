/*
 * Lists the comments of an issue for an anonymous caller who holds an encoded access key. The
 * issue is taken from the key alone, within a context for the request's tenant.
 */
using AutoMapper;
using MediatR;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComments.QueryHandlers
{
    public class GetIssueCommentAnonymousQueryHandler : IRequestHandler<GetIssueCommentAnonymousQuery, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;

        public GetIssueCommentAnonymousQueryHandler(DAOContextFactory contextFactory, IMapper mapper)
        {
            this.contextFactory = contextFactory;
        }

        public async Task<ICommandResult> Handle(GetIssueCommentAnonymousQuery request, CancellationToken cancellationToken)
        {
            // Decoded in place from Base64Url before the lookup.
            request.AccessKey = Base64UrlEncoder.Decode(request.AccessKey);

            using var _context = contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);

            var issueId = await IssueAccessKeyService.ResolveIssueIdAsync(_context, request.TenantId, request.AccessKey);
            // A key that resolves to no issue yields Forbidden before any comment is read.
            if (issueId is null)
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The third argument is false here, whereas the authenticated list handler passes
            // true.
            var result = await _context.IssueCommentRepository.GetAllForIssueAsync(issueId.Value, request, false);
            return new CommandResult(result);
        }
    }
}
