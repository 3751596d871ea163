/*
 * Updates an announcement and brings its three link sets (user conditional groups, user groups and
 * organizational structures) into line with the id lists in the command. Handle first drops
 * organizational structure ids that the repository does not return. It then loads the announcement
 * with its current links, stores the title and content text through the translation service, and
 * maps the command onto the entity. Finally it diffs each id list against the stored links,
 * commits the announcement, adds and removes link rows, and commits again.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.CommandHandlers;

public class UpdateAnnouncementCommandHandler : UpdateCommandHandler<UpdateAnnouncementCommand, AnnouncementDO>
{
    private readonly TranslationService translationService;

    public UpdateAnnouncementCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    /// <summary>
    /// Handle does not read this list; it passes its own three includes when it loads the
    /// announcement.
    /// </summary>
    protected override IEnumerable<string> AdditionalIncludes => new[] { nameof(AnnouncementDO.AnnouncementUserConditionalGroups) };

    protected override ICRUDDAORepository<AnnouncementDO> GetCRUDDAORepository()
    {
        return _context.AnnouncementRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateAnnouncementCommand request, CancellationToken cancellationToken)
    {
        // A null id list is treated as empty, and after the reassignment only ids the repository
        // returned remain. For example, if A and B are requested and only A is found, the list
        // becomes just A.
        var orgStructuresResult = await _context.OrganizationalStructuresRepository.GetAsNoTrackingAsync(request.OrganizationalStructureIds ?? [], new DataQuery());
        request.OrganizationalStructureIds = orgStructuresResult.Data.Select(x => x.Id).ToList();

        var daoResult = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery()
            .AddWith(nameof(AnnouncementDO.AnnouncementUserConditionalGroups))
            .AddWith(nameof(AnnouncementDO.AnnouncementUserGroups))
            .AddWith(nameof(AnnouncementDO.AnnouncementOrganizationalStructures)));
        var dao = daoResult.Data.FirstOrDefault();


        // Each text is stored under its own key. When a call returns null, the id already on the
        // command is kept for that text.
        var title = await translationService.AddOrUpdate(request.Title, "Announcement_Title");
        var content = await translationService.AddOrUpdate(request.Content, "Announcement_Content");

        request.TitleId = title?.Id ?? request.TitleId;
        request.ContentId = content?.Id ?? request.ContentId;

        mapper.Map(request, dao);

        // These are set after mapping, so the translation results replace whatever the mapper put
        // here, null included.
        dao.Title = title;
        dao.Content = content;


        // All three sets are diffed the same way: requested ids with no link are added, and links
        // whose id is not requested are removed. A link with a null id is compared as Guid.Empty.
        // For example, stored A and B against requested B and C adds C, removes A and leaves B
        // untouched.
        var condGroupsIdsToAdd = request.UserConditionalGroupIds.Where(x => !dao.AnnouncementUserConditionalGroups.Any(a => a.UserConditionalGroupId == x)).ToList();
        var condGroupsToRemove = dao.AnnouncementUserConditionalGroups.Where(x => !request.UserConditionalGroupIds.Contains(x.UserConditionalGroupId ?? Guid.Empty)).ToList();

        // New links take the context's DralaDexId and this announcement's id.
        var groupsToAddGroup = condGroupsIdsToAdd.ConvertAll(condGroupId => new AnnouncementUserConditionalGroupDO { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, AnnouncementId = dao.Id, UserConditionalGroupId = condGroupId });

        var groupIdsToAdd = request.UserGroupIds.Where(x => !dao.AnnouncementUserGroups.Any(a => a.UserGroupId == x)).ToList();
        var groupsToRemove = dao.AnnouncementUserGroups.Where(x => !request.UserGroupIds.Contains(x.UserGroupId ?? Guid.Empty)).ToList();

        var groupsToAdd = groupIdsToAdd.ConvertAll(condGroupId => new AnnouncementUserGroupDO { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, AnnouncementId = dao.Id, UserGroupId = condGroupId });

        var orgStructureIdsToAdd = request.OrganizationalStructureIds.Where(x => !dao.AnnouncementOrganizationalStructures.Any(a => a.OrganizationalStructureId == x)).ToList();
        var orgStructuresToRemove = dao.AnnouncementOrganizationalStructures.Where(x => !request.OrganizationalStructureIds.Contains(x.OrganizationalStructureId ?? Guid.Empty)).ToList();

        var orgStructuresToAdd = orgStructureIdsToAdd.ConvertAll(id => new AnnouncementOrganizationalStructureDO { Id = Guid.NewGuid(), DralaDexId = _context.DralaDexId, AnnouncementId = dao.Id, OrganizationalStructureId = id });


        // The announcement's own changes are committed before any link row is added or removed.
        // The link changes are saved by the final commit.
        await _context.AnnouncementRepository.EditAsync(dao);
        await _context.CommitAsync();

        foreach (var newGroup in groupsToAddGroup)
            await _context.AnnouncementUserConditionalGroupRepository.AddAsync(newGroup);


        // Removal goes by the link row's own id, not by the group id.
        foreach (var removingGroup in condGroupsToRemove)
            await _context.AnnouncementUserConditionalGroupRepository.RemoveAsync(removingGroup.Id);

        foreach (var newGroup in groupsToAdd)
            await _context.AnnouncementUserGroupRepository.AddAsync(newGroup);

        foreach (var removeGroup in groupsToRemove)
            await _context.AnnouncementUserGroupRepository.RemoveAsync(removeGroup.Id);

        foreach (var newStructure in orgStructuresToAdd)
            await _context.AnnouncementOrganizationalStructureRepository.AddAsync(newStructure);

        foreach (var removeStructure in orgStructuresToRemove)
            await _context.AnnouncementOrganizationalStructureRepository.RemoveAsync(removeStructure.Id);


        await _context.CommitAsync();


        // OK is the only status this method returns.
        return new CommandResult { CommandStatus = Utilities.ResultStatus.OK };

    }
}
