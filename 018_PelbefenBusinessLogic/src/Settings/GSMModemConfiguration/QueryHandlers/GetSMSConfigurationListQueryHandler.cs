/*
 * Answers the GSM modem configuration list query by giving the shared GetListQueryHandler the
 * GSMModemConfiguration repository of the context. Reading and building the result stay with that
 * base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Queries;
using Pelbefen.Domain.Entities.GSMModems;

namespace Pelbefen.BusinessLogic.Settings.GSMModemConfiguration.QueryHandlers;

public class GetSMSConfigurationListQueryHandler : GetListQueryHandler<GetGSMModemConfigurationsListQuery, GSMModemConfigurationDO>
{
  public GetSMSConfigurationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override IReadDAORepository<GSMModemConfigurationDO> GetReadDAORepository()
  {
    return this._context.GSMModemConfiguration;
  }

  /// <summary>
  /// Handle adds nothing of its own and passes the query and token unchanged to the base list
  /// handler.
  /// </summary>
  public override Task<ICommandResult> Handle(GetGSMModemConfigurationsListQuery request, CancellationToken cancellationToken)
  {
    return base.Handle(request, cancellationToken);
  }
}
