/*
 * Looks up issue relation contexts by system code and wraps the data-access result in a
 * CommandResult. GetReadDAORepository points the GetQueryHandler base at
 * IssueRelationContextRepository. Handle is overridden, so this query bypasses the base lookup and
 * queries the repository by system code instead.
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
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueRelationContext.QueryHandlers
{
    public class GetIssueRelationContextBySystemCodeQueryHandler : GetQueryHandler<GetIssueRelationContextBySystemCodeQuery, Domain.Entities.HelpDesk.IssueRelationContext>
    {
        public GetIssueRelationContextBySystemCodeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueRelationContext> GetReadDAORepository()
        {
            return _context.IssueRelationContextRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueRelationContextBySystemCodeQuery request, CancellationToken cancellationToken)
        {
            // Whatever GetBySystemCodeAsync returns, including an empty or failed result, is
            // passed into the CommandResult unchanged.
            IDataAccessResult dataResult = await _context.IssueRelationContextRepository.GetBySystemCodeAsync(request.SystemCode);

            return new CommandResult(dataResult);
        }
    }
}
