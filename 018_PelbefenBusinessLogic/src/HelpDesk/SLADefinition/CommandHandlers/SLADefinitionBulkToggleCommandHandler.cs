/*
 * Applies the command's Flag to all selected SLA definitions in one BulkToggle repository call and
 * reports an OK status.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLADefinition.CommandHandlers
{
    public class SLADefinitionBulkToggleCommandHandler : UpdateCommandHandler<SLADefinitionBulkToggleCommand, Domain.Entities.HelpDesk.SLADefinition>
    {
        public SLADefinitionBulkToggleCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        { }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.SLADefinition> GetCRUDDAORepository()
        {
            return _context.SLADefinitionRepository;
        }

        public async override Task<ICommandResult> Handle(SLADefinitionBulkToggleCommand request, CancellationToken cancellationToken)
        {
            // Selected is spread into a new array for the call. The handler calls no CommitAsync
            // itself, unlike the create, update and remove handlers here.
            await _context.SLADefinitionRepository.BulkToggle(request.Flag, [.. request.Selected]);
            // The result holds only a status, not the ids that were toggled.
            return new CommandResult(ResultStatus.OK);
        }
    }
}
