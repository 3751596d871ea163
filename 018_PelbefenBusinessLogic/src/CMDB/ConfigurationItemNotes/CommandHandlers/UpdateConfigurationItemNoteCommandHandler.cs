/*
 * Edits a configuration item's note: its content, its update stamp and its set of content
 * attachments. It checks read access on the parent item, then loads the note with its attachments
 * and confirms that it exists and belongs to that item. It rewrites the fields, swaps the content
 * attachments for those in the command, saves and commits. The handler returns OK whether or not
 * the commit changed anything.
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
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemNotes.CommandHandlers;

public class UpdateConfigurationItemNoteCommandHandler : UpdateCommandHandler<UpdateConfigurationItemNoteCommand, ConfigurationItemNote>
{
	private readonly ICallingUserService _callingUserService;
	private readonly DataPermissionService _dataPermissionService;
	private readonly IItemChangeHubService itemChangeHub;

	public UpdateConfigurationItemNoteCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, ICallingUserService callingUserService, DataPermissionService dataPermissionService)
		: base(context, mapper)
	{
		itemChangeHub = serviceProvider.GetService(typeof(IItemChangeHubService)) as IItemChangeHubService;
		_callingUserService = callingUserService;
		_dataPermissionService = dataPermissionService;
	}
	
	protected override ICRUDDAORepository<ConfigurationItemNote> GetCRUDDAORepository()
	{
		return _context.ConfigurationItemNoteRepository;
	}
	
	public override async Task<ICommandResult> Handle(UpdateConfigurationItemNoteCommand request, CancellationToken cancellationToken)
	{
		if(!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.ConfigurationItem, request.ConfigurationItemId, AccessLevel.Read))
			return new CommandResult(ResultStatus.Forbidden);
		
		var userId = _callingUserService.UserId;
		var userIdentityId = await _context.PersonDAORepository.GetPersonUserIdentityId(userId);

		// Attachments are loaded eagerly through AddWith so that the removal below works on the
		// note's stored attachment list.
		var result = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("Attachments"));
		var ciNoteToEdit = result.Data.FirstOrDefault();

		// A missing note gives NotFound; a note under another item gives Forbidden. Existence is
		// checked first.
		if (ciNoteToEdit == null)
			return new CommandResult(ResultStatus.NotFound);

		if (ciNoteToEdit.ConfigurationItemId != request.ConfigurationItemId)
			return new CommandResult(ResultStatus.Forbidden);
		
		ciNoteToEdit.UpdatedByUserId = userIdentityId;
		ciNoteToEdit.UpdatedDate = DateTime.Now;
		ciNoteToEdit.Content = request.Content;
		ciNoteToEdit.ConfigurationItemId = request.ConfigurationItemId;

		// Only attachments flagged as content attachments are removed, and the others stay.
		// Example: a note with content attachments A and B and a command listing B and C ends up
		// with B and C as brand-new rows, plus any non-content attachments it already had.
		ciNoteToEdit.Attachments.RemoveAll(x => x.ContentAttachment);

		foreach (var item in request.Attachments)
		{
			// Every added row is marked as a content attachment. It takes its DralaDexId from the
			// context and its note id from the command.
			ciNoteToEdit.Attachments.Add(new ConfigurationItemNoteAttachment
			{
				Id = Guid.NewGuid(),
				DralaDexId = _context.DralaDexId,
				ConfigurationItemNoteId = request.Id,
				FileResourceId = item.FileResourceId,
				ContentAttachment = true,
			});
		}

		await GetCRUDDAORepository().EditAsync(ciNoteToEdit);

		// CommitAsync returns the number of rows written. Zero means nothing changed, so listeners
		// are not notified.
		if (await _context.CommitAsync() != 0)
		{
			await 	itemChangeHub.NotiffyItemChanged(BusinessObjectType.ConfigurationItemNote, request.ConfigurationItemId, ItemChangeType.Update);
		}

		return new CommandResult(ResultStatus.OK);
	}
}
