/*
 * Returns the issue list for the mobile client. When the request names a view definition, the
 * filter text stored for that view is first applied to the request. The repository then queries
 * with the caller's user id and issue access levels, and its result is returned unchanged inside a
 * CommandResult.
 */
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers {
    public class GetIssueMobileListQueryHandler(
        DAOContext context,
        ICallingUserService userService, 
        UserConditionalGroupService userConditionalGroupService) : IRequestHandler<GetIssueMobileListQuery, ICommandResult> {
        private readonly DAOContext context = context;
        private readonly ICallingUserService userService = userService;
        private readonly UserConditionalGroupService userConditionalGroupService = userConditionalGroupService;

        public async Task<ICommandResult> Handle(GetIssueMobileListQuery request, CancellationToken cancellationToken) {

            // This must run before the repository call, because the repository reads the filters
            // from the request.
            await ApplyCustomFilters(request);

            var issueDataAccessLevels = await userConditionalGroupService.GetIssueDataAccessLevels();
            return new CommandResult(
                result: await context.IssueRepository.GetIssueMobileList(userService.UserId, issueDataAccessLevels, request)
            );
        }
        /// <summary>
        /// A request without ViewDefinitionId, or a view with no stored filter text, is left
        /// unchanged.
        /// </summary>
        private async Task ApplyCustomFilters(GetIssueMobileListQuery request) {
            if (request.ViewDefinitionId != null) {
                var filterData = await context.UIViewDataFilter.GetValueByViewDefinitionId(request.ViewDefinitionId.Value);
                if (!string.IsNullOrEmpty(filterData)) {
                    // Any CustomFilters already on the request are replaced by this single
                    // bracketed entry, which wraps the stored filter text.
                    request.CustomFilters = new List<string>() { $"[IssueDataFilter, {filterData}]" };
                }
            }
        }
    }
}
