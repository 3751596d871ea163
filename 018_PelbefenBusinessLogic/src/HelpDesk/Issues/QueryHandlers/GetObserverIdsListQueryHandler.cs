/*
 * Lists the observer ids of one issue as strings. The class plugs into the shared
 * GetListQueryHandler base by supplying the issue repository. It overrides Handle to fetch ids for
 * request.IssueId and convert each one with ToString.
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
    public class GetObserverIdsListQueryHandler : GetListQueryHandler<GetObserverIdsListQuery, Issue>
    {
       
        public GetObserverIdsListQueryHandler(DAOContext context, IMapper mapper)  : base(context,mapper) { }

        /// <summary>
        /// The base list handler's repository hook is answered with the issue repository.
        /// </summary>
        protected override IReadDAORepository<Issue> GetReadDAORepository()
             => _context.IssueRepository;

        public override async Task<ICommandResult> Handle(GetObserverIdsListQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.IssueRepository.GetObserverIds(request.IssueId);
            // Each id is converted with ToString, so an id of 42 comes back as "42". The strings
            // are collected into a list and wrapped in a DataAccessResult<string>. An empty id set
            // gives an empty list.
            return new CommandResult(new DataAccessResult<string>(result.Select(x => x.ToString()).ToList()));
        }  

    }
}
