/*
 * Deletes an SLA definition by id, then removes each SLA condition associated with it. All
 * removals are committed together, and the deleted id is returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLADefinition.CommandHandlers
{



    public class RemoveSLADefinitionCommandHandler : DeleteCommandHandler<RemoveSLADefinitionCommand, Domain.Entities.HelpDesk.SLADefinition>
    {

        public RemoveSLADefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        { }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.SLADefinition> GetCRUDDAORepository()
        {
            return _context.SLADefinitionRepository;
        }

        public async override Task<ICommandResult> Handle(RemoveSLADefinitionCommand request, CancellationToken cancellationToken)
        {
            await GetCRUDDAORepository().RemoveAsync(request.Id);
            // Conditions are looked up with a freshly created DataQuery instead of any query
            // settings from the caller.
            var sLADefinition = (await _context.SLAConditionRepository.GetAllAssociatedWithSLADefinition(request.Id, new Pelbefen.Utilities.DataQueries.DataQuery())).Data;
            foreach (var item in sLADefinition)
            {
                await _context.SLAConditionRepository.RemoveAsync(item.Id);
            }
            // A single commit covers both the definition and its conditions.
            await _context.CommitAsync();

            // The result carries the requested id rather than an entity read back from storage.
            return new CommandResult(request.Id);
        }
    }
}
