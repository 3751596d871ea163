namespace Pelbefen.BusinessLogic.Settings.NetworkDefinition.QueryHandlers;

/// <summary>
/// Returns the compact inline list of network definitions, filtered by the caller's conditional
/// group access levels like the full list.
/// </summary>
public class GetNetworkDefinitionsListInlineListQueryHandler : GetListQueryHandler<GetNetworkDefinitionsListInlineListQuery, Domain.Entities.DataSources.NetworkDefinition>
{
  private readonly UserConditionalGroupService conditionalGroupService;
  public GetNetworkDefinitionsListInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper)
  {
    this.conditionalGroupService = conditionalGroupService;
  }

  protected override IReadDAORepository<Domain.Entities.DataSources.NetworkDefinition> GetReadDAORepository()
  {
    return this.isr.NetworkDefinitionRepository;
  }

  public override async Task<ICommandResult> Handle(GetNetworkDefinitionsListInlineListQuery request, CancellationToken cancellationToken)
  {
    List<NetworkDefinitionDataAccessLevel> groupConditionals = await this.conditionalGroupService.GetNetworkDefinitionDataAccessLevel();
    return new CommandResult(await this.isr.NetworkDefinitionRepository.GetAllForListAsync(request, groupConditionals));
  }
}
