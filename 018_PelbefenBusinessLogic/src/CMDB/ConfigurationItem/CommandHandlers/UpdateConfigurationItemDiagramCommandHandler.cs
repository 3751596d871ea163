/*
 * Updates a stored configuration-item diagram's metadata (name, owner, access type, default flag
 * and template flag) and returns the edited entity. It loads the diagram by id, copies the
 * command's fields onto it, passes it to the repository edit, and commits. The change persists
 * only after CommitAsync completes.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers;

public class UpdateConfigurationItemDiagramCommandHandler : UpdateCommandHandler<UpdateConfigurationItemDiagramCommand, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemDiagram>
{
	
	private readonly IStringLocalizer<SharedResource> localizer;
	
	public UpdateConfigurationItemDiagramCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> localizer, IServiceProvider serviceProvider)
		: base(context, mapper, serviceProvider)
	{
		this.localizer = localizer;
	}
	
	protected override ICRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemDiagram> GetCRUDDAORepository()
	{
		return _context.ConfigurationItemDiagramRepository;
	}
	
	public override async Task<ICommandResult> Handle(UpdateConfigurationItemDiagramCommand request, CancellationToken cancellationToken)
	{
		var result = await _context.ConfigurationItemDiagramRepository.GetAsync(request.Id);
		// The first match for the id is taken. The command's values then overwrite the stored ones
		// directly, so a null or empty field in the command replaces whatever was saved.
		var ciDiagramToEdit = result.Data.FirstOrDefault();

		ciDiagramToEdit.Name = request.Name;
		ciDiagramToEdit.OwnerId = request.OwnerId;
		// The command's access type is converted to the data-layer enum by its numeric value. Both
		// enums must keep matching underlying values.
		ciDiagramToEdit.AccessType = (DataAccess.Entities.Models.AccessTypeEF)request.AccessType;
		ciDiagramToEdit.IsDefault = request.IsDefault;
		ciDiagramToEdit.IsTemplate = request.IsTemplate;
		
		await   _context.ConfigurationItemDiagramRepository.EditAsync( ciDiagramToEdit);

		await _context.CommitAsync();
	
		return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<ConfigurationItemDiagram>(ciDiagramToEdit));
	}
}
