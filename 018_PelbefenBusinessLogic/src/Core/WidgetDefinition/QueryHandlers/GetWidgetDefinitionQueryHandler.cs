using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.Core.WidgetDefinition;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;
using Pelbefen.Utilities;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.QueryHandlers;

/// <summary>
/// represents the handler for the <see cref="GetWidgetDefinitionQuery" />
/// </summary>
public class GetWidgetDefinitionQueryHandler : GetQueryHandler<GetWidgetDefinitionQuery, Domain.Entities.Dashboards.WidgetDefinition>
{

	private readonly DataPermissionService dataPermissionService;


	/// <summary>
	/// Initializes a new instance of the <see cref="GetWidgetDefinitionQueryHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to retrieve data</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	/// <param name="dataPermissionService">Service to check user data permission...</param>
	public GetWidgetDefinitionQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
	{
		this.dataPermissionService = dataPermissionService;
	}

	/// <summary>
	/// Handles the request and returns the result
	/// </summary>
	/// <param name="request">Request data</param>
	/// <param name="cancellationToken">Token for handling the cancellation</param>
	/// <returns>Command result</returns>
	public override async Task<ICommandResult> Handle(GetWidgetDefinitionQuery request, System.Threading.CancellationToken cancellationToken)
	{
		// Read access to this one definition is checked before any data is loaded. A denied caller
		// gets Forbidden, with nothing revealed about whether the definition exists.
		if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.WidgetDefinition, request.Id, AccessLevel.Read))
			return new CommandResult(ResultStatus.Forbidden);

		// The title's Entries are loaded with the definition so that GetText can pick the entry
		// for the user's language. Without them, TitleTranslated could not be resolved.
		request.AddWith($"{nameof(Domain.Entities.Dashboards.WidgetDefinition.Title)}.{nameof(Domain.Entities.Dashboards.WidgetDefinition.Title.Entries)}");

		return new CommandResult((await GetReadDAORepository().GetAsync(request.Id, request)).Convert(x =>
		{
			var model = mapper.Map<WidgetDefinitionDto>(x);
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
