/*
 * Returns one announcement by id, but only if the data access levels allow it. The handler loads
 * the record with its translation entries through GetReadDAORepository. It then fetches the access
 * levels and, when a record was found, asks the repository whether that id matches an
 * AnnouncementAccessibleSpecification built from those levels. A failed check returns Forbidden.
 * Otherwise the result is mapped to AnnouncementDto with translated title and content.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.QueryHandlers
{
    public class GetAnnouncementQueryHandler : GetQueryHandler<GetAnnouncementQuery, AnnouncementDO>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetAnnouncementQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AnnouncementDO> GetReadDAORepository()
        {
            return _context.AnnouncementRepository;
        }

        public override async Task<ICommandResult> Handle(GetAnnouncementQuery request, CancellationToken cancellationToken)
        {
            // The includes must be added before GetAsync, because the request is passed into it
            // and carries them.
            request.AddWith("Title.Entries");
            request.AddWith("Content.Entries");
            // The record is loaded before the access check, so the check runs only for ids that
            // exist.
            var result = await GetReadDAORepository().GetAsync(request.Id, request);
            // Data access levels decide, as in the list, whether this announcement may be returned.
            var conditionalGroups = await conditionalGroupService.GetAnnouncementDataAccessLevels();
            // When no record is found, Any() is false, so the access check is skipped and the
            // empty result is converted and returned as it is, not as Forbidden. A found record
            // that fails the specification yields Forbidden with no data.
            if (result.Data.Any() && !await _context.AnnouncementRepository.Any(request.Id, new AnnouncementAccessibleSpecification(conditionalGroups)))
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            return new CommandResult(result.Convert(a =>
            {
                var model = mapper.Map<AnnouncementDto>(a);
                // A missing Title or Content leaves the matching translated field null.
                model.TitleTranslated = a.Title?.GetText(_context.UserLanguage);
                model.ContentTranslated = a.Content?.GetText(_context.UserLanguage);
                return model;
            }));
        }
    }
}
