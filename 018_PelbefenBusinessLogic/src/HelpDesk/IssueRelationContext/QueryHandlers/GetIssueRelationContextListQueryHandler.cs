/*
 * Lists issue relation contexts, optionally filtered by relation type, and wraps the repository
 * result in a CommandResult. When RelationType is set, it is cast to int and passed to GetAllAsync
 * together with the request itself. Otherwise every context is fetched through the parameterless
 * overload.
 */
using AutoMapper;
using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelationContext.QueryHandlers
{
    public class GetIssueRelationContextListQueryHandler : GetListQueryHandler<GetIssueRelationContextListQuery, Domain.Entities.HelpDesk.IssueRelationContext>, IRequestHandler<GetIssueRelationContextListQuery, ICommandResult>
    {
        public GetIssueRelationContextListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueRelationContext> GetReadDAORepository()
        {
            return _context.IssueRelationContextRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueRelationContextListQuery request, CancellationToken cancellationToken)
        {
            if (request.RelationType != null)
            {
                // The whole request goes to the repository along with the type, so the repository
                // can read the request's other fields.
                var result = await _context.IssueRelationContextRepository.GetAllAsync((int)request.RelationType, request);

                return new CommandResult(result);
            }
            else
            {
                // Without a RelationType, the request is not passed on, so nothing else in it
                // affects this result.
                var result = await _context.IssueRelationContextRepository.GetAllAsync();

                return new CommandResult(result);
            }
        }
    }
}
