/*
 * Replaces the stored drawing data of one configuration-item diagram by id and leaves its name,
 * owner and flags alone. The repository method does the lookup and the write in a single call and
 * returns a bool saying whether the diagram was found.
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

public class UpdateConfigurationItemDiagramDataCommandHandler : UpdateCommandHandler<UpdateConfigurationItemDiagramDataCommand, ConfigurationItemDiagram>
{
	public UpdateConfigurationItemDiagramDataCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
		: base(context, mapper, serviceProvider)
	{
		
	}
	
	protected override ICRUDDAORepository<ConfigurationItemDiagram> GetCRUDDAORepository()
	{
		return _context.ConfigurationItemDiagramRepository;
	}
	
	public override async Task<ICommandResult> Handle(UpdateConfigurationItemDiagramDataCommand request, CancellationToken cancellationToken)
	{
		CommandResult ret;
		// False becomes NotFound and true becomes OK. Neither result carries data, so callers
		// learn only the status.
		if (!await _context.ConfigurationItemDiagramRepository.UpdateCIDiagramDataAsync(request.Id, request.DiagramData))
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
