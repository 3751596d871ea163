/*
 * Returns protocol entries for a set of issues. It passes the query's IssueIds and Top to the
 * issue repository. The list comes back as a DataAccessResult of IssueProtocolDto inside a
 * CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
	public class GetIssueProtocolListQueryHandler : GetListQueryHandler<GetIssueProtocolListQuery, Issue>, IRequestHandler<GetIssueProtocolListQuery, ICommandResult>
	{
        public GetIssueProtocolListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		protected override IReadDAORepository<Issue> GetReadDAORepository()
		{
			return _context.IssueRepository;
		}

		public override async Task<ICommandResult> Handle(GetIssueProtocolListQuery request, CancellationToken cancellationToken)
		{
			// The repository list is wrapped in DataAccessResult before CommandResult, while the
			// widget handler passes its repository result to CommandResult directly.
			return new CommandResult(new DataAccessResult<IssueProtocolDto>(await _context.IssueRepository.GetIssueProtocolList(request.IssueIds, request.Top)));
		}
	}
}
