/*
 * Records that the calling user has viewed an issue. It asks the repository for that user's last
 * preview of the issue. If none comes back, it creates a new IssuePreview stamped with
 * DateTime.Now; otherwise it moves LastPreview on the found row to now. It then commits and
 * returns the row's Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePreview.CommandHandlers
{
    public class CreateIssuePreviewCommandHandler : CreateCommandHandler<CreateIssuePreviewCommand, Domain.Entities.HelpDesk.IssuePreview>
    {
        private readonly ICallingUserService userService;

        public CreateIssuePreviewCommandHandler(DAOContext context, ICallingUserService userService, IMapper mapper) : base(context, mapper)
        {
            this.userService = userService;
        }
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssuePreview> GetCRUDDAORepository()
        {
            return _context.IssuePreviewRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssuePreviewCommand request, CancellationToken cancellationToken)
        {
            var existingPreviewDataAccessResult = await _context.IssuePreviewRepository.GetLasPreviewForUser(request.IssueId, userService.IdentityId);
            var dao = existingPreviewDataAccessResult.Data.FirstOrDefault();
            // Example: on a user's first view of an issue a row is created. On the second view
            // GetLasPreviewForUser returns that row and only LastPreview changes, so the same Id
            // is returned both times.
            if (dao == null)
            {
                dao = new Domain.Entities.HelpDesk.IssuePreview
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    UserIdentityId = userService.IdentityId!.Value,
                    IssueId = request.IssueId,
                    LastPreview = DateTime.Now
                };
                await GetCRUDDAORepository().AddAsync(dao);
            }
            else
            {
                dao.LastPreview = DateTime.Now;
                await GetCRUDDAORepository().EditAsync(dao);
            }
            // One commit covers whichever of the add or the edit ran.
            await _context.CommitAsync();
            return new CommandResult(dao.Id);
        }
    }
}
