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

/// <summary>
/// Deletes network definitions through the shared delete handler after the data permission check.
/// </summary>
internal class DeleteNetworkDefinitionCommandHandler : DeleteCommandHandler<DeleteNetworkDefinitionCommand, Domain.Entities.DataSources.NetworkDefinition>
{
  private readonly DataPermissionService dataPermissionService;

  public DeleteNetworkDefinitionCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
  {
    this.dataPermissionService = dataPermissionService;
  }

  protected override ICRUDDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetCRUDDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }

  /// <summary>
  /// The data permission check runs before the base delete. Without access to this definition the
  /// command returns Forbidden and nothing is removed.
  /// </summary>
  public override async Task<ICommandResult> Handle(DeleteNetworkDefinitionCommand request, CancellationToken cancellationToken)
  {
    if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.NetworkDefinition, request.Id))
    {
      return new CommandResult(ResultStatus.Forbidden);
    }
    return await base.Handle(request, cancellationToken);
  }
}
