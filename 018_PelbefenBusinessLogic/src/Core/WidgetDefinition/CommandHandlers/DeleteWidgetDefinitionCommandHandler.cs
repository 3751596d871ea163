using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Core.WidgetDefinition.Commands;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.CommandHandlers;

/// <summary>
/// Represents the handler for the <see cref="DeleteWidgetDefinitionCommand" />
/// </summary>
internal class DeleteWidgetDefinitionCommandHandler : DeleteCommandHandler<DeleteWidgetDefinitionCommand, Domain.Entities.Dashboards.WidgetDefinition>
{
	private readonly DataPermissionService dataPermissionService;

	/// <summary>
	/// Initializes a new instance of the <see cref="DeleteWidgetDefinitionCommandHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to perform the changes</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
    /// <param name="dataPermissionService"></param>
	public DeleteWidgetDefinitionCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
	{
		this.dataPermissionService = dataPermissionService;
	}

	/// <summary>
	/// Gets DAO repository
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override ICRUDDAORepository<Domain.Entities.Dashboards.WidgetDefinition> GetCRUDDAORepository()
	{
		return _context.WidgetDefinitionRepository;
	}

	public override async Task<ICommandResult> Handle(DeleteWidgetDefinitionCommand request, CancellationToken cancellationToken)
	{
		// Delete access to this one definition is required before the base delete runs. A denied
		// caller gets Forbidden, and nothing is changed.
		if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.WidgetDefinition, request.Id, AccessLevel.Write))
			return new CommandResult(ResultStatus.Forbidden);

		return await base.Handle(request, cancellationToken);
	}
}
