/*
 * Lists the active announcements of one widget that the calling user may see. The handler first
 * collects three sets of ids: the conditional group ids behind the caller's concrete groups, the
 * caller's user group ids, and the caller's organizational units widened with the units beneath
 * each. It asks for Title and Content entries to be loaded and fetches the announcement data
 * access levels. It then passes all of these, with the widget id and the request, to the
 * repository. Each returned announcement is mapped to a DTO with its title and content translated
 * into the context's user language.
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
    public class GetAnnouncementListForWidgetQueryHandler : GetListQueryHandler<GetAnnouncementListForWidgetQuery, AnnouncementDO>, IRequestHandler<GetAnnouncementListForWidgetQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetAnnouncementListForWidgetQueryHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AnnouncementDO> GetReadDAORepository()
        {
            return _context.AnnouncementRepository;
        }

        public override async Task<ICommandResult> Handle(GetAnnouncementListForWidgetQuery request, CancellationToken cancellationToken)
        {
            // Only concrete groups that carry a UserConditionalGroupId are kept, and the result is
            // that id, not the concrete group's own id. IdentityId.Value throws
            // InvalidOperationException when the caller has no identity id.
            var concreteGroups = (await _context.UserConcreteGroupRepository.GetAllByUserIdentityAsync(callingUserService.IdentityId.Value)).Data
            .Where(x => x.UserConditionalGroupId.HasValue)
            .Select(x => x.UserConditionalGroupId.Value)
            .ToList();
            var userGroups = await _context.UserGroupRepository.GetAllUserGroupIdsForUser(callingUserService.UserId);
            var userStrucs = await _context.OrganizationPersonRepository.GetAllPersonOrganizationalUnitIds(callingUserService.UserId);
            // The loop walks a ToList snapshot because its body appends to userStrucs, and
            // changing a List while enumerating it throws. For example, direct units [A, B], with
            // A holding C and D, become [A, B, C, D] plus whatever lies under B.
            foreach (var us in userStrucs.ToList())
            {
                var a = await _context.OrganizationalStructuresRepository.GetAllByParentIdRecursive(us);
                userStrucs.AddRange(a);
            }
            // These includes load the translation entries that GetText reads below. Without them
            // the translated fields would have nothing to read.
            request.AddWith("Title.Entries");
            request.AddWith("Content.Entries");

            var conditionalGroups = await conditionalGroupService.GetAnnouncementDataAccessLevels();

            // Filtering by widget, group membership, units and access levels all happens inside
            // the repository. This handler only gathers the inputs.
            var resultAll = await _context.AnnouncementRepository.GetAllActiveForWidgetAsync(request.WidgetDefinitionId, concreteGroups, userGroups, userStrucs, request, conditionalGroups);

            return new CommandResult(resultAll.Convert(x =>
            {
                // A null Title or Content leaves the matching translated field null instead of
                // throwing.
                var model = mapper.Map<AnnouncementDto>(x);
                model.TitleTranslated = x.Title?.GetText(_context.UserLanguage);
                model.ContentTranslated = x.Content?.GetText(_context.UserLanguage);
                return model;
            }));
        }
    }
}
