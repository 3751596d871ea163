/*
 * Handles a remove command for a configuration item. Handle passes the command's id and the
 * calling user's id to the item repository's RemoveAsync, then returns the same id in the command
 * result. GetCRUDDAORepository gives the base handler that same repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers
{
    public class RemoveConfigurationItemCommandHandler : DeleteCommandHandler<RemoveConfigurationItemCommand, Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>
    {
        private readonly ICallingUserService _callingUserService;

        public RemoveConfigurationItemCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            _callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetCRUDDAORepository()
        {
            return _context.ConfigurationItemRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveConfigurationItemCommand request, CancellationToken cancellationToken)
        {
            // The user id is read from ICallingUserService on each call rather than captured at
            // construction. Unlike the diagram remover, this Handle makes no CommitAsync call of
            // its own.
            await _context.ConfigurationItemRepository.RemoveAsync(request.Id, _callingUserService.UserId);
            // The result echoes the requested id rather than a value read back from the store.
            return new CommandResult(request.Id);
        }
    }
}
