/*
 * Returns widget data for all comments of one issue after confirming that the caller has read
 * access to that issue. The calling user's language and agent flag, taken from a service resolved
 * at construction, shape the repository query together with the request's two sub-ticket options.
 * The rows are wrapped in a data access result of widget DTOs.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueComment.QueryHandlers
{
    public class GetIssueCommentWidgetDataListQueryHandler : GetListQueryHandler<GetIssueCommentWidgetDataListQuery, Domain.Entities.HelpDdesk.IssueComment>, IRequestHandler<GetIssueCommentWidgetDataListQuery, ICommandResult>
    {
        private readonly DataPermissionService _dataPermissionService;
        ICallingUserService callingUserService;

        public GetIssueCommentWidgetDataListQueryHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            // Resolved with GetService, so the field holds whatever the provider returns for
            // ICallingUserService at construction time; Handle reads its language and agent flag
            // on each call.
            callingUserService = serviceProvider.GetService<ICallingUserService>();
            _dataPermissionService = dataPermissionService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueComment> GetReadDAORepository()
        {
            return _context.IssueCommentRepository;
        }

        public async override Task<ICommandResult> Handle(GetIssueCommentWidgetDataListQuery request, CancellationToken cancellationToken)
        {
            // The check runs before any comment is read, so a denied caller gets Forbidden and no
            // data.
            if (!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<Web.DTO.HelpDesk.IssueComment.IssueCommentWidgetDataDto>(
                await _context.IssueCommentRepository.GetIssueCommentWidgetDataList(request.IssueId, callingUserService.UserLanguage, callingUserService.UserIsAgent(), request.IncludeCommentsFromSubTickets, request.IncludeCommentsFromSubTicketsForUser)));
        }
    }
}
