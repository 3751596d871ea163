using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
namespace Pelbefen.BusinessLogic.Settings.NetworkDefinition.CommandHandlers;

/// <summary>
/// Deletes network definitions through the shared delete handler with no permission check.
/// </summary>
internal class DeleteNetworkDefinitionCommandHandler : DeleteCommandHandler<DeleteNetworkDefinitionCommand, Domain.Entities.DataSources.NetworkDefinition>
{
  public DeleteNetworkDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override ICRUDDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetCRUDDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }
}
