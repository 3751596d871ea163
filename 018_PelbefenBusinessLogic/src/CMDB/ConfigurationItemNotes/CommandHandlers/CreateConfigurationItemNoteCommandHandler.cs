/*
 * Creates a note, with optional attachments, on a configuration item for the calling user. It
 * checks that the caller may read the item and resolves the caller's identity id. It then builds
 * the note and its attachment rows with fresh Guids, adds the note through the repository and
 * commits. After that it notifies listeners and returns the new note's id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands;
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemNotes.CommandHandlers;

public class CreateConfigurationItemNoteCommandHandler : CreateCommandHandler<CreateConfigurationItemNoteCommand, ConfigurationItemNote>
{
	private readonly ICallingUserService _callingUserService;
	private readonly DataPermissionService _dataPermissionService;
	private readonly IItemChangeHubService itemChangeHub;

	public CreateConfigurationItemNoteCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, ICallingUserService callingUserService, DataPermissionService dataPermissionService)
		: base(context, mapper)
	{
		this.itemChangeHub = (serviceProvider.GetService(typeof(IItemChangeHubService)) as IItemChangeHubService);
		this._callingUserService = callingUserService;
		this._dataPermissionService = dataPermissionService;
	}
	
	protected override ICRUDDAORepository<ConfigurationItemNote> GetCRUDDAORepository()
	{
		return _context.ConfigurationItemNoteRepository;
	}
	
	public override async Task<ICommandResult> Handle(CreateConfigurationItemNoteCommand request, CancellationToken cancellationToken)
	{
		// Read access to the parent item is enough to add a note. Without it the handler returns
		// Forbidden before any database write.
		if (!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.ConfigurationItem, request.ConfigurationItemId, AccessLevel.Read))
			return new CommandResult(ResultStatus.Forbidden);
		
		var userId = _callingUserService.UserId;
		// The note records the caller's user identity id, looked up from the person record, rather
		// than the raw calling user id.
		var userIdentityId = await _context.PersonDAORepository.GetPersonUserIdentityId(userId);
		
		// The creation and update stamps both use the caller and the same local time, and
		// OrderIndex starts at 0. Each attachment becomes a new row with its own Guid and copies
		// its content-attachment flag and file resource id.
		var dao = new ConfigurationItemNote
		{
			Id = Guid.NewGuid(),
			Content = request.Content,
			OrderIndex = 0,
			ConfigurationItemId = request.ConfigurationItemId,
			CreatedByUserId = userIdentityId,
			CreatedDate = DateTime.Now,
			UpdatedByUserId = userIdentityId,
			UpdatedDate = DateTime.Now,
			
			Attachments = request.Attachments.ConvertAll(x => new ConfigurationItemNoteAttachment
			{
				Id = Guid.NewGuid(),
				ContentAttachment = x.ContentAttachment,
				FileResourceId = x.FileResourceId
			})
		};
		
		await GetCRUDDAORepository().AddAsync(dao);
		await _context.CommitAsync();

		// The notification is sent only after CommitAsync returns, so listeners that reload see
		// the new note. It is an Update on the notes, keyed by the configuration item id rather
		// than the note id.
		await 	itemChangeHub.NotiffyItemChanged(BusinessObjectType.ConfigurationItemNote, request.ConfigurationItemId, ItemChangeType.Update);
		
		return new CommandResult(dao.Id);
	}
}
