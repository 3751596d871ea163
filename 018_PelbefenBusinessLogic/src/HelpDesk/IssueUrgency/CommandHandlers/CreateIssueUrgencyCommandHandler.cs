/*
 * Creates a ticket urgency with a translatable name and then updates the issue priority matrix.
 * Handle saves the name through TranslationService under a key built from a new Guid. It returns
 * Conflict if an urgency with that translated name already exists. Otherwise it maps the command
 * to an entity that takes the same Guid as its Id, adds and commits it, and only then calls the
 * priority matrix service.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueUrgency.CommandHandlers
{
    public class CreateIssueUrgencyCommandHandler : CreateCommandHandler<CreateIssueUrgencyCommand, Domain.Entities.HelpDdesk.IssueUrgency>
    {
        private readonly IssuePriorityMatrixService issuePriorityMatrixService;
        private readonly TranslationService translationService;
        public CreateIssueUrgencyCommandHandler(
            DAOContext context,
            IssuePriorityMatrixService issuePriorityMatrixService,
            IMapper mapper,
            TranslationService translationService)
            : base(context, mapper)
        {
            this.issuePriorityMatrixService = issuePriorityMatrixService;
            this.translationService = translationService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueUrgency> GetCRUDDAORepository()
        {
            return _context.IssueUrgencyRepository;
        }

        public override async Task<ICommandResult> Handle(
            CreateIssueUrgencyCommand request,
            CancellationToken cancellationToken)
        {
            // The Guid is created before anything is saved so that the translation key and the
            // entity Id share one value. The update handler rebuilds the same key from the
            // urgency's Id.
            var guid = Guid.NewGuid();
            var name = await translationService.AddOrUpdate(request.Name, $"IssueUrgency_{guid}");
            // If the translation service returns null, the NameId sent with the command is kept
            // and nameTranslated is null for the existence check.
            request.NameId = name != null ? name.Id : request.NameId;
            var nameTranslated = name?.GetText(_context.UserLanguage);
            if (_context.IssueUrgencyRepository.ExistsUrgency(nameTranslated))
                return new CommandResult { CommandStatus = Pelbefen.Utilities.ResultStatus.Conflict }.AddErrorMessage("", $"Ticket urgency named {nameTranslated} already exists!");
            var entity = mapper.Map<Domain.Entities.HelpDdesk.IssueUrgency>(request);
            entity.Id = guid;
            entity.DralaDexId = _context.DralaDexId;
            await GetCRUDDAORepository().AddAsync(entity);
            await _context.CommitAsync();
            var commandResult = new CommandResult(entity.Id);
            // This call runs after the commit, so the new urgency is already saved when the matrix
            // is updated. The command result holding the new Id has already been built.
            await issuePriorityMatrixService.UpdatePriorityMatrixAsync();
            return commandResult;
        }
    }
}
