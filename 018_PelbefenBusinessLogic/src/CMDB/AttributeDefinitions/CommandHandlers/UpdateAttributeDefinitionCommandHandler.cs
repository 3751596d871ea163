/*
 * Updates an attribute definition, refreshing its label translation first and then handing the
 * request to the inherited update logic. An id that does not exist returns NotFound before
 * anything is written.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.CommandHandlers;

internal class UpdateAttributeDefinitionCommandHandler : UpdateCommandHandler<UpdateAttributeDefinitionCommand, AttributeDefinition>
{

    private readonly TranslationService translationService;
    public UpdateAttributeDefinitionCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<AttributeDefinition> GetCRUDDAORepository() => _context.AttributeDefinitionDAORepository;

    public override async Task<ICommandResult> Handle(UpdateAttributeDefinitionCommand request, CancellationToken cancellationToken)
    {
        // The stored record supplies module and business object for the translation key.
        var attribute = await _context.AttributeDefinitionDAORepository.GetAsNoTranckingAsync(request.Id);
        if (attribute == null)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound);
        }

        // The key takes module and business object from the stored attribute but the name from the
        // request, so a renamed attribute gets its label under the new name.
        var label = await translationService.AddOrUpdate(request.Label, TranslationService.GetAttributeDefinitionLabelKey(attribute.Module,attribute.BusinessObject, request.Name));

        // A null result from AddOrUpdate keeps the caller's LabelId.
        request.LabelId = label != null ? label.Id : request.LabelId;

        return await base.Handle(request, cancellationToken);
    }
}
