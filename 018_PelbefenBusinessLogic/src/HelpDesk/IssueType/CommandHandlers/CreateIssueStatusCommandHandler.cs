/*
 * Creates an issue status. It first stores the submitted name through the translation service
 * under a key built from a new Guid. It then rejects the request with Conflict if a status with
 * that name text in the user's language already exists. Otherwise it maps the command to an
 * entity, sets its Id and DralaDexId, then adds and commits it.
 */
using AutoMapper;

using MediatR;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueType.CommandHandlers
{
    public class CreateIssueStatusCommandHandler : CreateCommandHandler<CreateIssueStatusCommand, Domain.Entities.HelpDdesk.IssueStatus>
    {
        private readonly TranslationService translationService;

        public CreateIssueStatusCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueStatus> GetCRUDDAORepository()
        {
            return _context.IssueStatusRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssueStatusCommand request, CancellationToken cancellationToken)
        {
            // Created before anything else so the same value forms the translation key and becomes
            // the entity Id.
            var guid = Guid.NewGuid();
            var Name = await translationService.AddOrUpdate(request.Name, $"IssueStatus_{guid.ToString()}");

            // If AddOrUpdate returns null, the NameId already on the request is kept.
            request.NameId = Name != null ? Name.Id : request.NameId;

            var nameText = Name?.GetText(_context.UserLanguage);

            if (_context.IssueStatusRepository.ExistsType(nameText))
            {
                var result = new CommandResult
                {
                    CommandStatus = Utilities.ResultStatus.Conflict
                };

                // The error has an empty key, so it is not tied to a field.
                result.AddErrorMessage("", $"Ticket Status named {nameText} already exists!");
                return result;
            }

            // Mapping uses the request after NameId was set above.
            var entity = mapper.Map<Domain.Entities.HelpDdesk.IssueStatus>(request);
            entity.Id = guid;
            entity.DralaDexId = _context.DralaDexId;

            await GetCRUDDAORepository().AddAsync(entity);
            await _context.CommitAsync();

            // The new Id is returned only after CommitAsync finishes.
            return new CommandResult(entity.Id);
        }
    }
}
