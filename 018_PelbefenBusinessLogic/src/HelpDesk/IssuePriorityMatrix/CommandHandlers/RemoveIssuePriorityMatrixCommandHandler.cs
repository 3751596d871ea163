/*
 * Deletes priority matrix entries with DeleteCommandHandler's default handling. The class only
 * supplies the priority matrix repository that the base class works on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriorityMatrix.CommandHandlers
{
    public class RemoveIssuePriorityMatrixCommandHandler : DeleteCommandHandler<RemoveIssuePriorityMatrixCommand, Domain.Entities.HelpDesk.IssuePriorityMatrix>
    {
        public RemoveIssuePriorityMatrixCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePriorityMatrix> GetCRUDDAORepository()
        {
            return _context.IssuePriorityMatrixRepository;
        }
    }
}
