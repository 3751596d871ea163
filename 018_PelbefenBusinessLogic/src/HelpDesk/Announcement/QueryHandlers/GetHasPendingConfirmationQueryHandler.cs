/*
 * Answers whether a given person still has to confirm a given announcement. The handler looks up
 * confirmations for the request's announcement and person ids. It returns OK with a single boolean
 * that is true when no confirmation was found.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.QueryHandlers
{
    public class GetHasPendingConfirmationQueryHandler : GetQueryHandler<GetHasPendingConfirmationQuery, AnnouncementDO>, IRequestHandler<GetHasPendingConfirmationQuery, ICommandResult>
    {
        public GetHasPendingConfirmationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<AnnouncementDO> GetReadDAORepository()
        {
            return _context.AnnouncementRepository;
        }

        public override async Task<ICommandResult> Handle(GetHasPendingConfirmationQuery request, CancellationToken cancellationToken)
        {
            // The person id comes from the request, not from the calling user, so the status can
            // be asked for any person.
            var result = await _context.AnnouncementUserConfirmationRepository.GetForAnnouncementAndUser(request.AnnouncementId, request.PersonId);
            var model = result.Data.Any();
            // Data holds exactly one value, the negation of the lookup. No confirmation row gives
            // true (still pending); one or more rows give false.
            return new CommandResult(Utilities.ResultStatus.OK)
            {
                Data = new List<bool> { model == false }
            };
        }
    }
}
