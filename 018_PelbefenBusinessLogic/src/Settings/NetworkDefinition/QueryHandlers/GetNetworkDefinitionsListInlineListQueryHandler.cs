/*
 * Returns the network definition list from the repository's GetAllForListAsync, given the query
 * and the access levels supplied by the conditional group service. Handle replaces the base list
 * logic and wraps the repository result in a CommandResult.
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

public class GetNetworkDefinitionsListInlineListQueryHandler : GetListQueryHandler<GetNetworkDefinitionsListInlineListQuery, Domain.Entities.DataSources.NetworkDefinition>
{
  private readonly UserConditionalGroupService conditionalGroupService;
  /// <summary>
  /// This constructor takes the service before the mapper, unlike the other list handler.
  /// Dependency injection resolves parameters by type, so the order does not change what is
  /// injected.
  /// </summary>
  public GetNetworkDefinitionsListInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper)
  {
    this.conditionalGroupService = conditionalGroupService;
  }

  protected override IReadDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetReadDAORepository()
  {
    return this._context.NetworkDefinitionRepository;
  }

  public override async Task<ICommandResult> Handle(GetNetworkDefinitionsListInlineListQuery request, CancellationToken cancellationToken)
  {
    // The access levels are fetched anew on each call, before GetAllForListAsync runs.
    List<NetworkDefinitionDataAccessLevel> groupConditionals = await this.conditionalGroupService.GetNetworkDefinitionDataAccessLevel();
    return new CommandResult(await this._context.NetworkDefinitionRepository.GetAllForListAsync(request, groupConditionals));
  }
}
