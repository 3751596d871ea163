/*
 * Deletes a configuration item's note after two guards. First, the caller must be able to read the
 * parent item. Second, a stored note with that id must belong to the item named in the command.
 * When both guards pass, the base class's generic delete handler does the removal.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemNotes.CommandHandlers;

public class DeleteConfigurationItemNoteCommandHandler : DeleteCommandHandler<DeleteConfigurationItemNoteCommand, ConfigurationItemNote>
{
	private readonly DataPermissionService dataPermissionService;

	public DeleteConfigurationItemNoteCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
	{
		this.dataPermissionService = dataPermissionService;
	}
	
	protected override ICRUDDAORepository<ConfigurationItemNote> GetCRUDDAORepository()
	{
		return _context.ConfigurationItemNoteRepository;
	}
	
	public override async Task<ICommandResult> Handle(DeleteConfigurationItemNoteCommand request, CancellationToken cancellationToken)
	{
		if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.ConfigurationItem, request.ConfigurationItemId, AccessLevel.Read))
			return new CommandResult(ResultStatus.Forbidden);

		var result = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());
		var ciNoteToDelete = result.Data.FirstOrDefault();

		// A note found under a different item yields Forbidden, so a note id cannot be deleted
		// through another item's id. If no note is found, this guard does not stop the request,
		// and it goes on to the base delete.
		if (ciNoteToDelete != null && ciNoteToDelete.ConfigurationItemId != request.ConfigurationItemId)
			return new CommandResult(ResultStatus.Forbidden);
		
		return await base.Handle(request, cancellationToken);
	}
}
