/*
 * Returns the persons widget for one issue, but only after the data permission service confirms
 * read access to that issue. A denied check ends the call with a Forbidden result, and the issue
 * repository is never queried. An allowed check wraps the repository's widget data in a
 * CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
	public class GetIssuePersonsWidgetQueryHandler : GetQueryHandler<GetIssuePersonsWidgetQuery, Issue>
	{
		private readonly DataPermissionService dataPermissionService;
		public GetIssuePersonsWidgetQueryHandler(
			DAOContext context,
			IMapper mapper,
			DataPermissionService dataPermissionService) : base(context, mapper)
		{
			this.dataPermissionService = dataPermissionService;
		}

		protected override IReadDAORepository<Issue> GetReadDAORepository()
		{
			return _context.IssueRepository;
		}

		public override async Task<ICommandResult> Handle(GetIssuePersonsWidgetQuery request, CancellationToken cancellationToken)
		{
			// The check runs before any repository read, so a denied caller gets only the status
			// and no data. It tests the request's IssueId at Read level.
			if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
			{
				return new CommandResult(ResultStatus.Forbidden);
			}

			return new CommandResult(await _context.IssueRepository.GetIssuePersonsWidget(request));
		}
	}
}
