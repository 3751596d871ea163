/*
 * Updates a ticket urgency. It first saves the translatable name and refuses a name that another
 * urgency already uses. Mapping and saving are left to the UpdateCommandHandler base, which runs
 * only after both steps pass.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueUrgency.CommandHandlers
{
    public class UpdateIssueUrgencyCommandHandler : UpdateCommandHandler<UpdateIssueUrgencyCommand,
    Domain.Entities.HelpDdesk.IssueUrgency>
    {
        private readonly TranslationService translationService;
        public UpdateIssueUrgencyCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService)
            : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueUrgency> GetCRUDDAORepository()
        {
            return _context.IssueUrgencyRepository;
        }
        public override async Task<ICommandResult> Handle(UpdateIssueUrgencyCommand request,
        CancellationToken cancellationToken)
        {
            // IssueUrgency_{Id} matches the key the create handler built from the same Guid, so
            // this urgency's name keeps using one translation key.
            var name = await translationService.AddOrUpdate(request.Name, $"IssueUrgency_{request.Id}");
            request.NameId = name != null ? name.Id : request.NameId;
            var nameTranslated = name?.GetText(_context.UserLanguage);
            // Only urgencies with a different Id count, so an urgency may keep its own name. For
            // example, renaming urgency A to High while urgency B is already named High returns
            // Conflict, because B's Id differs from A's.
            if ((await _context.IssueUrgencyRepository.GetAllWithName(nameTranslated)).Data.Any(x => x.Id != request.Id))
                return new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict }.AddErrorMessage("", $"Ticket urgency named {nameTranslated} already exists!");
            return await base.Handle(request, cancellationToken);
        }
    }
}
