/*
 * Handles a remove command for a configuration item diagram. Handle asks the diagram repository to
 * remove the diagram with the command's id, commits the context, and returns that id in the
 * result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers
{
    public class RemoveConfigurationItemDiagramCommandHandler : DeleteCommandHandler<RemoveConfigurationItemDiagramCommand, ConfigurationItemDiagram>
    {
        public RemoveConfigurationItemDiagramCommandHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<ConfigurationItemDiagram> GetCRUDDAORepository()
        {
            return _context.ConfigurationItemDiagramRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveConfigurationItemDiagramCommand request, CancellationToken cancellationToken)
        {
            await _context.ConfigurationItemDiagramRepository.RemoveAsync(request.Id);
            // The commit starts only after RemoveAsync has finished, so the removal is part of
            // what gets saved before the result is returned.
            await _context.CommitAsync();
            return new CommandResult(request.Id);
        }
    }
}
