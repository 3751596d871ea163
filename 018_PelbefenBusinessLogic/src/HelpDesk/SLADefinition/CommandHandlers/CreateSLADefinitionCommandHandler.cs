/*
 * Creates an SLA definition. It first stores the translatable name and description through
 * TranslationService, then hands the command to the generic create handler. Afterwards it
 * renumbers the OrderIndex of every definition returned for the command's SLA action as 1, 2, 3
 * and so on, and commits.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLADefinition.CommandHandlers
{
    public class CreateSLADefinitionCommandHandler : CreateCommandHandler<CreateSLADefinitionCommand, Domain.Entities.HelpDesk.SLADefinition>
    {
        private readonly TranslationService translationService;

        public CreateSLADefinitionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService)
            : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.SLADefinition> GetCRUDDAORepository()
        {
            return _context.SLADefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(CreateSLADefinitionCommand request, CancellationToken cancellationToken)
        {
            // Name and description are stored under separate translation keys, and the returned
            // records supply the ids set on the command.
            var name = await translationService.AddOrUpdate(request.Name, "SLADefinition_Name");
            var description = await translationService.AddOrUpdate(request.Description, "SLADefinition_Description");
            // When the translation service returns null, the ids already on the request are kept.
            request.NameId = name?.Id ?? request.NameId;
            request.DescriptionId = description?.Id ?? request.DescriptionId;
            // A null NameOld becomes an empty string before the base handler maps the command.
            request.NameOld ??= "";


            var command = await base.Handle(request, cancellationToken);

            // Numbering follows the order GetAll returns, so stored indexes 1, 1, 4 come back as
            // 1, 2, 3, closing gaps and duplicates.
            var items = (await _context.SLADefinitionRepository.GetAll(request.SLAAction)).Data;
            var count = 0;
            foreach (var item in items)
            {
                item.OrderIndex = ++count;
                await GetCRUDDAORepository().EditAsync(item);
            }
            // All renumbering edits are persisted by this one commit.
            await _context.CommitAsync();

            return command;
        }
    }
}
