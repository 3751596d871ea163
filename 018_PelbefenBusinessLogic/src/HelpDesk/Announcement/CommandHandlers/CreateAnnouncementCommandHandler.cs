/*
 * Creates an announcement from a CreateAnnouncementCommand and returns the new announcement's id.
 * The handler first resolves the organizational structure ids against the repository. It then
 * stores the title and content through the translation service and maps the command to an
 * AnnouncementDO. It stamps the entity with the caller and the context's DralaDexId, and attaches
 * one link row per targeted conditional group, user group and structure. Persistence happens once,
 * through a single commit at the end.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.CommandHandlers;

public class CreateAnnouncementCommandHandler
	:
		CreateCommandHandler
		<
			CreateAnnouncementCommand,
			AnnouncementDO
		>
{
	private readonly ICallingUserService userService;
	private readonly UserConditionalGroupService conditionalGroupService;
	private readonly TranslationService translationService;

	public CreateAnnouncementCommandHandler(
		DAOContext context,
		ICallingUserService userService,
		IMapper mapper,
		UserConditionalGroupService conditionalGroupService,
		TranslationService translationService)
		: base(context, mapper)
	{
		this.userService = userService;
		this.conditionalGroupService = conditionalGroupService;
		this.translationService = translationService;
	}

	protected override ICRUDDAORepository<AnnouncementDO> GetCRUDDAORepository()
	{
		return this._context.AnnouncementRepository;
	}

	public override async Task<ICommandResult> Handle(CreateAnnouncementCommand request, CancellationToken cancellationToken)
	{
		// A null id list becomes empty, and the requested ids are replaced by the ids of whatever
		// structures the repository returns. This leaves the list non-null for the link rows built
		// below.
		var parentOrgStructureIds = await this._context.OrganizationalStructuresRepository.GetAsync(request.OrganizationalStructureIds ?? new List<Guid>());
		request.OrganizationalStructureIds = parentOrgStructureIds.Data.Select(x => x.Id).ToList();

		// Handle titles
		var titleTranslation = await this.translationService.AddOrUpdate(request.Title, "Announcement_Title");
		var contentTranslation = await this.translationService.AddOrUpdate(request.Content, "Announcement_Content");

		// If AddOrUpdate returns null, the TitleId or ContentId already on the command is kept.
		request.TitleId = titleTranslation?.Id ?? request.TitleId;
		request.ContentId = contentTranslation?.Id ?? request.ContentId;

		var announcementToAdd = this.mapper.Map<AnnouncementDO>(request);

		// These values are assigned after mapping, so they override whatever the mapper copied
		// from the command.
		announcementToAdd.Id = Guid.NewGuid();
		announcementToAdd.AuthorId = this.userService.UserId;
		announcementToAdd.DralaDexId = this._context.DralaDexId;

		// UserConditionalGroupIds and UserGroupIds are not null-guarded like the structure ids, so
		// a null list throws here; each link row gets its own new id and the context's
		// DralaDexId.
		announcementToAdd.AnnouncementUserConditionalGroups = request.UserConditionalGroupIds.ConvertAll(id => new AnnouncementUserConditionalGroupDO
		{
			Id = Guid.NewGuid(),
			DralaDexId = this._context.DralaDexId,
			UserConditionalGroupId = id
		});

		announcementToAdd.AnnouncementUserGroups = request.UserGroupIds.ConvertAll(id => new AnnouncementUserGroupDO
		{
			Id = Guid.NewGuid(),
			DralaDexId = this._context.DralaDexId,
			UserGroupId = id
		});

		announcementToAdd.AnnouncementOrganizationalStructures = request.OrganizationalStructureIds.ConvertAll(id => new AnnouncementOrganizationalStructureDO
		{
			Id = Guid.NewGuid(),
			DralaDexId = this._context.DralaDexId,
			OrganizationalStructureId = id
		});

		// AddAsync only stages the entity with its link rows. Nothing is written until CommitAsync
		// runs.
		await this.GetCRUDDAORepository().AddAsync(announcementToAdd);
		await this._context.CommitAsync();

		// The result carries the id generated above, not one taken from the command.
		return new CommandResult(announcementToAdd.Id);
	}
}
