/*
 * Lists the announcements that still need confirmation from the calling user, limited to what the
 * user may see. It gathers the conditional group ids behind the caller's concrete groups, the
 * caller's user group ids, and the caller's organizational units together with the units beneath
 * each. It adds includes for title and content entries and fetches the announcement data access
 * levels. All of this, with the caller's user id and the request, goes to the repository. Each
 * result is mapped to AnnouncementDto with the title and content translated into the user
 * language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.QueryHandlers
{
    public class GetAnnouncementRequiringConfirmationForUserQueryHandler : GetListQueryHandler<GetAnnouncementRequiringConfirmationForUserQuery, AnnouncementDO>, IRequestHandler<GetAnnouncementRequiringConfirmationForUserQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetAnnouncementRequiringConfirmationForUserQueryHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AnnouncementDO> GetReadDAORepository()
        {
            return _context.AnnouncementRepository;
        }

        public override async Task<ICommandResult> Handle(GetAnnouncementRequiringConfirmationForUserQuery request, CancellationToken cancellationToken)
        {
            // Concrete groups without a UserConditionalGroupId are dropped. The list holds
            // conditional group ids, not concrete group ids. IdentityId.Value throws when the
            // caller has no identity id.
            var concreteGroups = (await _context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUserService.IdentityId.Value)).Data
            .Where(x => x.UserConditionalGroupId.HasValue)
            .Select(x => x.UserConditionalGroupId.Value)
            .ToList();
            var userGroups = await _context.UserGroupRepository.GetAllUserGroupIdsForUser(callingUserService.UserId);
            // This list starts with the units the person belongs to directly and is extended in
            // place by the loop below.
            var userStrucs = await _context.OrganizationPersonRepository.GetAllPersonOrganizationalUnitIds(callingUserService.UserId);
            // The loop walks a ToList copy because it appends to userStrucs, and changing a List
            // during its own enumeration throws. Only the direct units are expanded. For example,
            // [A] with C and D under A becomes [A, C, D].
            foreach (var us in userStrucs.ToList())
            {
                var a = await _context.OrganizationalStructuresRepository.GetAllByParentIdRecursive(us);
                userStrucs.AddRange(a);
            }
            // These includes load the translation entries read by GetText in the mapping below.
            request.AddWith("Title.Entries");
            request.AddWith("Content.Entries");

            var conditionalGroups = await conditionalGroupService.GetAnnouncementDataAccessLevels();

            // The caller's user id lets the repository decide what counts as still needing
            // confirmation. Group, unit and access-level filtering also happens there.
            var resultAll = await _context.AnnouncementRepository.GetAllRequiringConfirmationForUser(callingUserService.UserId, concreteGroups, userGroups, userStrucs, request, conditionalGroups);
            return new CommandResult(resultAll.Convert(x =>
            {
                var model = mapper.Map<AnnouncementDto>(x);
                model.TitleTranslated = x.Title?.GetText(_context.UserLanguage);
                // The null-conditional gives null translated fields when Title or Content is
                // missing.
                model.ContentTranslated = x.Content?.GetText(_context.UserLanguage);
                return model;
            }));
        }
    }
}
