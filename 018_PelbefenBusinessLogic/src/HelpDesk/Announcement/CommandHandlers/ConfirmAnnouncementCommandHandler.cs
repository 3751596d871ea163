/*
 * Records that the calling user has confirmed an announcement, allowing at most one confirmation
 * per user and announcement. The handler looks for an existing confirmation for the requested
 * announcement and the caller's user id. If one exists, it returns Forbidden. Otherwise it builds
 * a new confirmation record, adds it through the repository, commits the context and returns the
 * new record's id.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Announcement.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Announcement.CommandHandlers
{
    public class ConfirmAnnouncementCommandHandler : IRequestHandler<ConfirmAnnouncementCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;

        public ConfirmAnnouncementCommandHandler(DAOContext context, ICallingUserService callingUserService)
        {
            this.context = context;
            this.callingUserService = callingUserService;
        }

        public async Task<ICommandResult> Handle(ConfirmAnnouncementCommand request, CancellationToken cancellationToken)
        {
            // The user id comes from callingUserService, not from the request, so the record is
            // always written for the caller.
            var existing = await context.AnnouncementUserConfirmationRepository.GetForAnnouncementAndUser(request.AnnouncementId, callingUserService.UserId);
            var confirmation = existing.Data.FirstOrDefault();

            // A second confirmation for the same announcement and user is refused with Forbidden
            // instead of adding another row.
            if (confirmation != null)
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden, "Announcement already confirmed");
            }

            // The new record takes the context's DralaDexId and a fresh Guid as its id.
            confirmation = new AnnouncementUserConfirmationDO
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                AnnouncementId = request.AnnouncementId,
                UserId = callingUserService.UserId
            };

            // The repository property is cast to the concrete CRUDDAORepository type to reach
            // AddAsync. The cast throws InvalidCastException if the context holds any other
            // implementation.
            await ((CRUDDAORepository<AnnouncementUserConfirmationDO, DataAccess.Entities.Models.AnnouncementUserConfirmationEF>)context.AnnouncementUserConfirmationRepository).AddAsync(confirmation);
            // Nothing is stored until CommitAsync. The id returned below is the Guid set above, so
            // it is known before the commit.
            await context.CommitAsync();

            return new CommandResult(confirmation.Id);
        }
    }
}
