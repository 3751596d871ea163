/*
 * Creates an issue impact and gives it a translatable name. One fresh Guid serves both as the
 * translation key and as the new entity's id. The name goes through TranslationService, and a name
 * that already exists in the caller's language yields Conflict before anything is mapped or added.
 * Otherwise the command is mapped to an IssueImpact entity, added, committed, and then the
 * priority matrix is refreshed. Any exception becomes an InternalServerError result carrying the
 * exception message.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueImpact.CommandHandlers
{
    public class CreateIssueImpactCommandHandler : CreateCommandHandler<CreateIssueImpactCommand, IssueImpact>
    {
        private readonly IssuePriorityMatrixService issuePriorityMatrixService;
        private readonly TranslationService translationService;

        public CreateIssueImpactCommandHandler(DAOContext context, IssuePriorityMatrixService issuePriorityMatrixService, IMapper mapper, TranslationService translationService)
            : base(context, mapper)
        {
            this.issuePriorityMatrixService = issuePriorityMatrixService;
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<IssueImpact> GetCRUDDAORepository()
        {
            return _context.IssueImpactRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssueImpactCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The id is generated before the translation is written so the key and the entity
                // share it; for example, id 3f…a1 gives the key "IssueImpact_3f…a1".
                var id = Guid.NewGuid();
                //Add translation
                var translation = await translationService.AddOrUpdate(request.Name, "IssueImpact_" + id.ToString());
                //assing translation id to request nameId
                request.NameId = translation == null ? request.NameId : translation.Id;
                // If AddOrUpdate returns null, NameId keeps whatever the request carried and
                // translatedName is null, so the duplicate check below is run with null.
                var translatedName = translation?.GetText(_context.UserLanguage);

                // The conflict path returns before the entity is mapped or added and before
                // CommitAsync. The message quotes the name in the caller's language.
                if (_context.IssueImpactRepository.ExistsImpact(translatedName))
                {
                    var errorCommand = new CommandResult { CommandStatus = Utilities.ResultStatus.Conflict };
                    errorCommand.AddErrorMessage(string.Empty, $"Ticket impact named {translatedName} already exists!");

                    return errorCommand;
                }


                var issueImpact = mapper.Map<IssueImpact>(request);
                // This overrides whatever id the mapper produced, so the entity id matches the one
                // embedded in the translation key; DralaDexId is stamped from the context, not
                // from the request.
                issueImpact.Id = id;
                issueImpact.DralaDexId = _context.DralaDexId;


                await GetCRUDDAORepository().AddAsync(issueImpact);
                await _context.CommitAsync();

                var result = new CommandResult(issueImpact.Id);

                await issuePriorityMatrixService.UpdatePriorityMatrixAsync();

                return result;
            }
            catch (Exception ex)
            {
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }
        }
    }
}
