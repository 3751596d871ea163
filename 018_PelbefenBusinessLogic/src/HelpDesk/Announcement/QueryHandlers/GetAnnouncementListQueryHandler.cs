/*
 * Returns the announcement list filtered by the announcement data access levels, without any
 * per-user group or unit filtering. The handler adds includes for the title and content
 * translation entries, fetches the access levels from UserConditionalGroupService and passes both,
 * with the request, to the repository's GetAllAsync. Each result is mapped to AnnouncementDto with
 * its title and content translated into the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.QueryHandlers
{
    public class GetAnnouncementListQueryHandler : GetListQueryHandler<GetAnnouncementListQuery, AnnouncementDO>, IRequestHandler<GetAnnouncementListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetAnnouncementListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AnnouncementDO> GetReadDAORepository()
        {
            return _context.AnnouncementRepository;
        }

        public override async Task<ICommandResult> Handle(GetAnnouncementListQuery request, CancellationToken cancellationToken)
        {
            // The includes must be added to the request before GetAllAsync, since the request
            // carries them to the repository. They load the entries that GetText needs.
            request.AddWith("Title.Entries");
            request.AddWith("Content.Entries");

            var conditionalGroups = await conditionalGroupService.GetAnnouncementDataAccessLevels();
            // The access levels go straight to the repository, so announcements outside them never
            // reach this handler.
            var resultAll = await _context.AnnouncementRepository.GetAllAsync(request, conditionalGroups);
            return new CommandResult(resultAll.Convert(x =>
            {
                var model = mapper.Map<AnnouncementDto>(x);
                // The null-conditional leaves TitleTranslated and ContentTranslated null when the
                // announcement has no Title or Content.
                model.TitleTranslated = x.Title?.GetText(_context.UserLanguage);
                model.ContentTranslated = x.Content?.GetText(_context.UserLanguage);
                return model;
            }));
        }
    }
}
