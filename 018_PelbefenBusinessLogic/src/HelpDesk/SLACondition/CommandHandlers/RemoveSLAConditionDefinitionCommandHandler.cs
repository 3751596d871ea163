/*
 * Deletes an SLA condition. All the delete logic lives in DeleteCommandHandler; this class only
 * supplies the SLA condition repository as its target.
 */
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.DataAccess.Core.Context;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public  class RemoveSLAConditionDefinitionCommandHandler : DeleteCommandHandler<RemoveSLAConditionCommand, Domain.Entities.HelpDesk.SLACondition>
    {
        public RemoveSLAConditionDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.SLACondition> GetCRUDDAORepository()
        {
            return _context.SLAConditionRepository;
        }
    }
}
