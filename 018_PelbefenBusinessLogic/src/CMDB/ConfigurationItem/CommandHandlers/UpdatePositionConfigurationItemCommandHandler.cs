/*
 * Moves a configuration item by passing the whole position command to the repository. The
 * repository applies the change and reports whether the item existed. This handler loads and
 * returns no entity, so its only output is a status.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers;

public class UpdatePositionConfigurationItemCommandHandler : UpdateCommandHandler<UpdateConfigurationItemPositionCommand, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>
{
	public UpdatePositionConfigurationItemCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
		: base(context, mapper, serviceProvider)
	{
		
	}
	
	protected override ICRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetCRUDDAORepository()
	{
		return _context.ConfigurationItemRepository;
	}
	
	public override async Task<ICommandResult> Handle(UpdateConfigurationItemPositionCommand request, CancellationToken cancellationToken)
	{
		CommandResult ret;
		// A false return from the repository means the edit could not be applied and maps to
		// NotFound; true maps to OK. This handler itself issues no commit.
		if (!await _context.ConfigurationItemRepository.EditConfigurationItemPositionAsync(request))
		{
			ret = new CommandResult() { CommandStatus = ResultStatus.NotFound };

		}
		else
		{
			ret = new CommandResult() { CommandStatus = ResultStatus.OK };
		}
		
		return ret;
	}
}
