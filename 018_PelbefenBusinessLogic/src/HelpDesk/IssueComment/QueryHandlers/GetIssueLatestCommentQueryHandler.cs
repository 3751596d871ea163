/*
 * Fetches the most recent comment of an issue for a caller with read access and returns it as a
 * one-element list of IssueCommentDto. Unlike the list handlers, it implements the request
 * interface directly and keeps its own context, mapper and calling-user service.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComment.QueryHandlers
{
    public class GetIssueLatestCommentQueryHandler : IRequestHandler<GetIssueLatestCommentQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;
        ICallingUserService callingUserService;
        private readonly DataPermissionService _dataPermissionService;

        public GetIssueLatestCommentQueryHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.context = context;
            this.mapper = mapper;
            _dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetIssueLatestCommentQuery request, CancellationToken cancellationToken)
        {
            if (!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The caller's language and agent flag and both sub-ticket options are passed through,
            // so the repository's choice depends on who asks and on the sub-ticket settings.
            var comment = await context.IssueCommentRepository.GetLatestIssueComment(request.IssueId, callingUserService.UserLanguage, callingUserService.UserIsAgent(),request.IncludeCommentsFromSubTickets,request.IncludeCommentsFromSubTicketsForUser);
            var result = mapper.Map<IssueCommentDto>(comment);

            // Wrapping the single mapped DTO in a list gives callers the same data access result
            // shape that the list queries return.
            return new CommandResult(new DataAccessResult<IssueCommentDto>(new List<IssueCommentDto> { result }));
        }
    }
}
