/*
 * Creates a priority matrix entry through the generic create handler. The class names the priority
 * matrix repository as the target, and its Handle override passes straight through to the base
 * implementation. Mapping and saving therefore follow CreateCommandHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriorityMatrix.CommandHandlers
{
    public class CreateIssuePriorityMatrixCommandHandler : CreateCommandHandler<CreateIssuePriorityMatrixCommand, Domain.Entities.HelpDesk.IssuePriorityMatrix>
    {
        public CreateIssuePriorityMatrixCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePriorityMatrix> GetCRUDDAORepository()
        {
            return _context.IssuePriorityMatrixRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssuePriorityMatrixCommand request, CancellationToken cancellationToken)
        {

            // Nothing is done before or after the base call.
            return await base.Handle(request, cancellationToken);
        }
    }
}
