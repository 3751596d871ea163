/*
 * Resolves a relation context's id from its system code as a plain MediatR handler with no shared
 * base. It returns the repository's Guid? directly instead of wrapping it in a CommandResult.
 */
using AutoMapper;
using MediatR;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelationContext.QueryHandlers
{
    public class GetIssueRelationContextIdByCodeQueryHandler : IRequestHandler<GetIssueRelationContextIdByCodeQuery, Guid?>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;

        public GetIssueRelationContextIdByCodeQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public async Task<Guid?> Handle(GetIssueRelationContextIdByCodeQuery request, CancellationToken cancellationToken)
        {
            // The repository result is handed back unchanged, so a missing code gives whatever the
            // repository returns for it.
            return await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(request.SystemCode);
        }
    }
}
