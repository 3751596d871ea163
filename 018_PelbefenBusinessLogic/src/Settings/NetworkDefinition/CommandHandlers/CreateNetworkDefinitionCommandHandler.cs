/*
 * Creates network definitions by giving the shared CreateCommandHandler the
 * NetworkDefinitionRepository. The base handler carries out the whole create.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
namespace Pelbefen.BusinessLogic.Settings.NetworkDefinition.CommandHandlers;

public class CreateNetworkDefinitionCommandHandler : CreateCommandHandler<CreateNetworkDefinitionCommand, Domain.Entities.DataSources.NetworkDefinition>
{
  public CreateNetworkDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override ICRUDDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetCRUDDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }
}
