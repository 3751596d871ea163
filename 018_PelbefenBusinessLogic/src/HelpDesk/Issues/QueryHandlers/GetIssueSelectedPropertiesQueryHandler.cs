/*
 * Reads chosen properties of a single issue, named by request.Id and request.PropertyName. The
 * class plugs into the shared GetQueryHandler base by supplying the issue repository. It overrides
 * Handle to call the repository's GetIssueSelectedProperties directly and wrap the result in a
 * CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssueSelectedPropertiesQueryHandler : GetQueryHandler<GetIssueSelectedPropertiesQuery, Issue>
    {
        public GetIssueSelectedPropertiesQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        { }

        /// <summary>
        /// The base handler's repository hook is answered with the issue repository.
        /// </summary>
        protected override IReadDAORepository<Issue> GetReadDAORepository()
            => _context.IssueRepository;

        /// <summary>
        /// Handle is overridden, so the result comes only from GetIssueSelectedProperties and not
        /// from the base class's own Handle.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetIssueSelectedPropertiesQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.IssueRepository.GetIssueSelectedProperties(request.Id, request.PropertyName);
            return new CommandResult(result);
        }
    }
}
