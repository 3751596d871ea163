/*
 * Updates an issue status. It first adds or updates the translated name under a key built from the
 * status Id, in the same format the create handler uses. It then returns Conflict if any other
 * status already has that name text in the user's language. Otherwise it hands the request, now
 * carrying NameId, to the base UpdateCommandHandler.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

using MediatR;

using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueType.CommandHandlers
{
    public class UpdateIssueStatusCommandHandler : UpdateCommandHandler<UpdateIssueStatusCommand, Domain.Entities.HelpDdesk.IssueStatus>
    {
        private readonly TranslationService translationService;

        public UpdateIssueStatusCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueStatus> GetCRUDDAORepository()
        {
            return _context.IssueStatusRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateIssueStatusCommand request, CancellationToken cancellationToken)
        {
            // The key comes from request.Id, so the entry stored at creation under the same Id is
            // reused.
            var Name = await translationService.AddOrUpdate(request.Name, $"IssueStatus_{request.Id.ToString()}");

            request.NameId = Name != null ? Name.Id : request.NameId;
            var nameText = Name?.GetText(_context.UserLanguage);

            // Rows with the request's own Id are excluded. Keeping a status's current name is
            // allowed, but renaming status A to "Open" while status B is "Open" is a Conflict.
            if (_context.IssueStatusRepository.GetAllWithName(nameText).Result.Data.Any(x => x.Id != request.Id))
            {
                var result = new CommandResult
                {
                    CommandStatus = Utilities.ResultStatus.Conflict
                };

                result.AddErrorMessage("", $"Ticket Status named {nameText} already exists!");
                return result;
            }

            // The base handler receives the request with NameId set above.
            return await base.Handle(request, cancellationToken);
        }
    }
}
