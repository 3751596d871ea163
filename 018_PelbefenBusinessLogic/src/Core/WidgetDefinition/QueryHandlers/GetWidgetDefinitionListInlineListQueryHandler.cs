using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.QueryHandlers;

/// <summary>
/// represents the handler for the <see cref="GetWidgetDefinitionListInlineListQuery" />
/// </summary>
public class GetWidgetDefinitionListInlineListQueryHandler : GetListQueryHandler<GetWidgetDefinitionListInlineListQuery, Domain.Entities.Dashboards.WidgetDefinition, WidgetDefinitionDto>, IRequestHandler<GetWidgetDefinitionListInlineListQuery, ICommandResult>
{
    private readonly UserConditionalGroupService conditionalGroupService;

    /// <summary>
    /// Initializes a new instance of the <see cref="GetWidgetDefinitionListInlineListQueryHandler" /> class
    /// </summary>
    /// <param name="context">Context from which to retrieve data</param>
    /// <param name="mapper">Mapper for mapping the objects</param>
    /// <param name="conditionalGroupService"></param>
    public GetWidgetDefinitionListInlineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
    {
        this.conditionalGroupService = conditionalGroupService;
    }

    /// <summary>
    /// Handles the request and returns the result
    /// </summary>
    /// <param name="request">Request data</param>
    /// <param name="cancellationToken">Token for handling the cancellation</param>
    /// <returns>Command result</returns>
    public override async Task<ICommandResult> Handle(GetWidgetDefinitionListInlineListQuery request, System.Threading.CancellationToken cancellationToken)
    {
        // TitleTranslated is not a stored relation, so it is taken out of the requested includes
        // before the query is built. Only Id, the translated Title and Type are returned in this
        // short list form.
        request.With?.Remove(nameof(WidgetDefinitionDto.TitleTranslated));
        var dataAccessLevels = await conditionalGroupService.GetWidgetDefinitionDataAccessLevel();

        // Results are limited to the widget definitions allowed by the caller's conditional-group
        // data-access levels. Titles are resolved in the user's language, and a definition with no
        // Title gets a null title.
        return new CommandResult((await _context.WidgetDefinitionRepository.GetAllAsync(request, dataAccessLevels)).Convert<WidgetDefinitionListDto>(x => new WidgetDefinitionListDto
        {
            Id = x.Id,
            Title = x.Title?.GetText(_context.UserLanguage),
            Type = x.Type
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
