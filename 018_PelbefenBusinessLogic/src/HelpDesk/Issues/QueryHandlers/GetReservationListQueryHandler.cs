/*
 * Returns issue reservations for the calling user within the requested date range and asset
 * filter. The user's issue data access levels are computed through UserConditionalGroupService.
 * They are passed, together with the caller's identity, user id and agent status, to
 * IssueRepository.GetAllReservationAsync, and the repository result is wrapped unchanged in a
 * CommandResult.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    /// <summary>
    /// Answers GetReservationListQuery with an ICommandResult; the handler keeps no state between
    /// calls beyond its injected services.
    /// </summary>
    public class GetReservationListQueryHandler : IRequestHandler<GetReservationListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetReservationListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetReservationListQuery request, CancellationToken cancellationToken)
        {
            // Access levels are computed anew for each query, so a change to the user's groups is
            // reflected on the next call.
            var issueDataAccessLevels = await conditionalService.GetIssueDataAccessLevels();
            // Passes both IdentityId and UserId. The third flag is the negation of UserIsAgent, so
            // it is true for callers who are not agents.
            return new CommandResult(await context.IssueRepository.GetAllReservationAsync(request, userService.IdentityId, userService.UserId, !userService.UserIsAgent(), issueDataAccessLevels, request.StartDate, request.EndDate, request.AssetFilter));
        }
    }
}
