/*
 * Deletes network scan configurations by giving the shared DeleteCommandHandler the
 * NetworkScanConfigurations repository. The base handler carries out the whole delete, and this
 * class holds no state of its own.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands;
namespace Pelbefen.BusinessLogic.Settings.NetworkScanConfiguration.CommandHandlers;

public class DeleteNetworkScanConfigurationCommandHandler : DeleteCommandHandler<DeleteNetworkScanConfigurationCommand, Domain.Entities.Networking.NetworkScanConfiguration>
{
  public DeleteNetworkScanConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  { }

  protected override ICRUDDAORepository<Domain.Entities.Networking.NetworkScanConfiguration> GetCRUDDAORepository()
  {
    return this._context.NetworkScanConfigurations;
  }
}
