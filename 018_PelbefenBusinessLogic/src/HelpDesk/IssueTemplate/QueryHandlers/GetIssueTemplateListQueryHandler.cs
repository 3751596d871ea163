/*
 * Lists issue templates for one issue type. Handle replaces the base list flow and calls the
 * template repository directly, passing the request's IssueTypeId and the request itself. The
 * repository's result is wrapped in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueTemplate.QueryHandlers
{
    public class GetIssueTemplateListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetIssueTemplateListQuery, Domain.Entities.HelpDesk.IssueTemplate>(context, mapper), IRequestHandler<GetIssueTemplateListQuery, ICommandResult>
    {
        /// <summary>
        /// The hook satisfies the base class; the Handle below reaches the repository through
        /// _context instead.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueTemplate> GetReadDAORepository() => _context.IssueTemplateRepository;

        public async override Task<ICommandResult> Handle(GetIssueTemplateListQuery request, CancellationToken cancellationToken)
        {
            // The whole request is passed as the second argument along with the type filter.
            return new CommandResult(await _context.IssueTemplateRepository.GetAllAsync(request.IssueTypeId, request));
        }
    }
}
