using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.QueryHandlers
{
    /// <summary>
    /// Returns one announcement by id, with title and content translated into the user's language.
    /// </summary>
    public class GetAnnouncementQueryHandler : GetQueryHandler<GetAnnouncementQuery, AnnouncementDO>
    {
        public GetAnnouncementQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AnnouncementDO> GetReadDAORepository()
        {
            return _context.AnnouncementRepository;
        }

        public override async Task<ICommandResult> Handle(GetAnnouncementQuery request, CancellationToken cancellationToken)
        {
            // Translation entries must be loaded before GetAsync, or GetText has no entries to
            // choose from.
            request.AddWith("Title.Entries");
            request.AddWith("Content.Entries");
            // No access-level or membership filter is applied here; only the id and the request
            // options are used.
            var result = await GetReadDAORepository().GetAsync(request.Id, request);
            return new CommandResult(result.Convert(a =>
            {
                var model = mapper.Map<AnnouncementDto>(a);
                // A missing title or content gives null translated text.
                model.TitleTranslated = a.Title?.GetText(_context.UserLanguage);
                model.ContentTranslated = a.Content?.GetText(_context.UserLanguage);
                return model;
            }));
        }
    }
}
