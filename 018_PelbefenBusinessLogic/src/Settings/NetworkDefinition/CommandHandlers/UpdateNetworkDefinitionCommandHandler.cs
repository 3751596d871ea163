/*
 * Updates a network definition only after the data permission service confirms that it is
 * accessible. Otherwise the command returns Forbidden and the base update never runs.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
namespace Pelbefen.BusinessLogic.Settings.NetworkDefinition.CommandHandlers;

internal class UpdateNetworkDefinitionCommandHandler : UpdateCommandHandler<UpdateNetworkDefinitionCommand, Domain.Entities.DataSources.NetworkDefinition>
{
  /// <summary>
  /// Decides, for a given object type and Id, whether a record is accessible.
  /// </summary>
  private readonly DataPermissionService dataPermissionService;

  public UpdateNetworkDefinitionCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
  {
    this.dataPermissionService = dataPermissionService;
  }
  protected override ICRUDDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetCRUDDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }

  public override async Task<ICommandResult> Handle(UpdateNetworkDefinitionCommand request, CancellationToken cancellationToken)
  {
    // The check uses the NetworkDefinition object type and the request Id, so it applies to the
    // stored record being edited, not to the incoming values.
    if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.NetworkDefinition, request.Id))
    {
      return new CommandResult(ResultStatus.Forbidden);
    }
    return await base.Handle(request, cancellationToken);
  }
}
