/*
 * Returns network definitions for the access levels supplied by the conditional group service.
 * Handle does not use the base list logic: it fetches the NetworkDefinitionDataAccessLevel
 * entries, passes them with the query to the repository's GetAllAsync, and wraps the result in a
 * CommandResult.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Queries;
namespace Pelbefen.BusinessLogic.Settings.NetworkDefinition.QueryHandlers;

public class GetNetworkDefinitionListQueryHandler : GetListQueryHandler<GetNetworkDefinitionsListQuery, Domain.Entities.DataSources.NetworkDefinition>
{
  private readonly UserConditionalGroupService conditionalGroupService;
  public GetNetworkDefinitionListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
  {
    this.conditionalGroupService = conditionalGroupService;
  }

  protected override IReadDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetReadDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }

  public override async Task<ICommandResult> Handle(GetNetworkDefinitionsListQuery request, CancellationToken cancellationToken)
  {
    // The access levels are fetched anew on every call, before the repository query. Because the
    // base path is skipped, GetReadDAORepository matters only to the base class.
    List<NetworkDefinitionDataAccessLevel> groupConditionals = await this.conditionalGroupService.GetNetworkDefinitionDataAccessLevel();
    return new CommandResult(await this._context.NetworkDefinitionRepository.GetAllAsync(request, groupConditionals));
  }
}
