using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.Core.Tags.Queries;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.QueryHandlers;

/// <summary>
/// represents the handler for the <see cref="GetWidgetDefinitionListQuery" />
/// </summary>
public class GetWidgetDefinitionListQueryHandler : GetListQueryHandler<GetWidgetDefinitionListQuery, Domain.Entities.Dashboards.WidgetDefinition, WidgetDefinitionDto>, IRequestHandler<GetWidgetDefinitionListQuery, ICommandResult>
{
    private readonly UserConditionalGroupService conditionalGroupService;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetWidgetDefinitionListQueryHandler" /> class
    /// </summary>
    /// <param name="context">Context from which to retrieve data</param>
    /// <param name="mapper">Mapper for mapping the objects</param>
    /// <param name="conditionalGroupService"></param>
    public GetWidgetDefinitionListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
    {
        this.conditionalGroupService = conditionalGroupService;
    }

    /// <summary>
    /// Handles the request and returns the result
    /// </summary>
    /// <param name="request">Request data</param>
    /// <param name="cancellationToken">Token for handling the cancellation</param>
    /// <returns>Command result</returns>
    public override async Task<ICommandResult> Handle(GetWidgetDefinitionListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // TitleTranslated is computed after loading, not read from storage, so it is removed from
        // the includes before the repository query is built.
        request.With?.Remove(nameof(WidgetDefinitionDto.TitleTranslated));

        // The access levels from the caller's conditional groups filter which widget definitions
        // the repository returns.
        var dataAccessLevels = await conditionalGroupService.GetWidgetDefinitionDataAccessLevel();

        return new CommandResult((await _context.WidgetDefinitionRepository.GetAllAsync(request, dataAccessLevels)).Convert<WidgetDefinitionDto>(x =>
        {
            var model = mapper.Map<WidgetDefinitionDto>(x);
            // The translated title is filled in after mapping, using the user's language. If Title
            // is null, TitleTranslated stays null.
            model.TitleTranslated = x.Title?.GetText(_context.UserLanguage);
            return model;
        }));
    }

    /// <summary>
    /// Gets DAO repository used to read the data
    /// </summary>
    /// <returns>DAO repository for the data</returns>
    protected override IReadDAORepository<Domain.Entities.Dashboards.WidgetDefinition> GetReadDAORepository()
    {
        return _context.WidgetDefinitionRepository;
    }
}
