/*
 * Updates an SLA definition. It refreshes the name and description translations the same way as on
 * create, loads the stored entity, maps the command onto it, saves and commits. Only when
 * OrderIndex changed does it renumber every definition for the command's SLA action from 1 and
 * commit a second time.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLADefinition.CommandHandlers
{
    public class UpdateSLADefinitionCommandHandler : UpdateCommandHandler<UpdateSLADefinitionCommand, Domain.Entities.HelpDesk.SLADefinition>
    {
        private readonly TranslationService translationService;

        public UpdateSLADefinitionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService)
            : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.SLADefinition> GetCRUDDAORepository()
        {
            return _context.SLADefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateSLADefinitionCommand request, CancellationToken cancellationToken)
        {
            var name = await translationService.AddOrUpdate(request.Name, "SLADefinition_Name");
            var description = await translationService.AddOrUpdate(request.Description, "SLADefinition_Description");
            // If the translation service returns null, the ids already on the request are kept.
            request.NameId = name?.Id ?? request.NameId;
            request.DescriptionId = description?.Id ?? request.DescriptionId;
            request.NameOld ??= "";
            var sLADefinition = (await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault();
            // The comparison must run before mapper.Map, because mapping copies the request's
            // OrderIndex onto the entity and the difference would be lost.
            var hasReorder = sLADefinition.OrderIndex != request.OrderIndex;
            mapper.Map(request, sLADefinition);

            await GetCRUDDAORepository().EditAsync(sLADefinition);
            // The edit is committed before any renumbering. The result holds the entity id in both
            // branches.
            await _context.CommitAsync();
            var commandResult = new CommandResult(sLADefinition.Id);

            // Resubmitting the same OrderIndex returns here. Moving a definition from 3 to 1
            // continues to the renumbering.
            if (hasReorder == false)
            {
                return commandResult;
            }

            var items = (await _context.SLADefinitionRepository.GetAll(request.SLAAction)).Data;
            var count = 0;

            // Indexes are reassigned in GetAll order starting at 1, so two items both at 1
            // followed by one at 2 end up as 1, 2, 3.
            foreach (var item in items)
            {
                item.OrderIndex = ++count;
                await GetCRUDDAORepository().EditAsync(item);
            }

            await _context.CommitAsync();

            return commandResult;
        }
    }
}
