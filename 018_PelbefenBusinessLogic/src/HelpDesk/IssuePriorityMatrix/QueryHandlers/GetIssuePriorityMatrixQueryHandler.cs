/*
 * Fetches a single priority matrix entry through the generic get handler. The class supplies the
 * priority matrix repository for reading. Its Handle override returns the base implementation's
 * task without awaiting it, so the lookup and mapping follow GetQueryHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriorityMatrix.QueryHandlers
{
    public class GetIssuePriorityMatrixQueryHandler : GetQueryHandler<GetIssuePriorityMatrixQuery, Domain.Entities.HelpDesk.IssuePriorityMatrix>
    {
        public GetIssuePriorityMatrixQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePriorityMatrix> GetReadDAORepository()
        {
            return _context.IssuePriorityMatrixRepository;
        }
        public override Task<ICommandResult> Handle(GetIssuePriorityMatrixQuery request, CancellationToken cancellationToken)
        {
            return base.Handle(request, cancellationToken);
        }
    }
}
