using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.CommandHandlers;

/// <summary>
/// represents the handler for the <see cref="CreateWidgetDefinitionCommand" />
/// </summary>
public class CreateWidgetDefinitionCommandHandler : CreateCommandHandler<CreateWidgetDefinitionCommand, Domain.Entities.Dashboards.WidgetDefinition>
{
    private readonly IEnumerable<WidgetHandler> widgetHandlers;
    private readonly TranslationService translationService;


    /// <summary>
    /// Initializes a new instance of the <see cref="CreateWidgetDefinitionCommandHandler" /> class
    /// </summary>
    /// <param name="context">Context from which to perform the changes</param>
    /// <param name="widgetHandlers"></param>
    /// <param name="mapper">Mapper for mapping the objects</param>
    /// <param name="translationService">Translation service</param>
    public CreateWidgetDefinitionCommandHandler(DAOContext context, IEnumerable<WidgetHandler> widgetHandlers, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.widgetHandlers = widgetHandlers;
        this.translationService = translationService;
    }

    /// <summary>
    /// Performs the change
    /// </summary>
    /// <param name="request">Request data</param>
    /// <param name="cancellationToken">Token for handling the cancellation</param>
    /// <returns>Command result</returns>
    public override async Task<ICommandResult> Handle(CreateWidgetDefinitionCommand request, CancellationToken cancellationToken)
    {
        // save widgetdefinition

        var translation = await translationService.AddOrUpdate(request.Title, "WidgetDefinition_Title");
        // The title translation is saved before validation runs. If validation fails, that
        // translation stays stored even though no definition is created. If AddOrUpdate returns
        // null, the TitleId sent in the request is kept.
        request.TitleId = translation?.Id ?? request.TitleId;

        // validation

        var widgetHandler = widgetHandlers.FirstOrDefault(c => c.WidgetTypeName == request.Type);
        if (widgetHandler == null) return new CommandResult(ResultStatus.BadRequest);
        var validation = widgetHandler.ValidateParameters(request.Parameters);
        // An invalid parameter set returns the validator's own result, and nothing is written to
        // the WidgetDefinitionRepository.
        if (validation.CommandStatus != ResultStatus.OK) return validation;

        var response = await base.Handle(request, cancellationToken);

        return response;
    }

    /// <summary>
    /// Gets DAO repository
    /// </summary>
    /// <returns>DAO repository for the data</returns>
    protected override ICRUDDAORepository<Domain.Entities.Dashboards.WidgetDefinition> GetCRUDDAORepository()
    {
        return _context.WidgetDefinitionRepository;
    }
}
