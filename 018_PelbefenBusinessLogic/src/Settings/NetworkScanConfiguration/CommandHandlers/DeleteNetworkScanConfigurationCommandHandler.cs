namespace Pelbefen.BusinessLogic.Settings.NetworkScanConfiguration.CommandHandlers;

/// <summary>
/// Deletes network scan configurations through the shared delete handler, which works on the
/// NetworkScanConfigurations repository.
/// </summary>
public class DeleteNetworkScanConfigurationCommandHandler : DeleteCommandHandler<DeleteNetworkScanConfigurationCommand, Domain.Entities.Networking.NetworkScanConfiguration>
{
  public DeleteNetworkScanConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  { }

  protected override ICRUDDAORepository<Domain.Entities.Networking.NetworkScanConfiguration> GetCRUDDAORepository()
  {
    return this._context.NetworkScanConfigurations;
  }
}
