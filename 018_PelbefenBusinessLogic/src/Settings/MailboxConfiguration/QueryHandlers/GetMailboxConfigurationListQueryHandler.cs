/*
 * Serves the mailbox configuration list query by giving the shared GetListQueryHandler the
 * MailboxConfiguration repository. Reading and building the result are left to that base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries;
namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration.QueryHandlers;

public class GetMailboxConfigurationListQueryHandler : GetListQueryHandler<GetMailboxConfigurationsListQuery, Domain.Entities.Mailboxes.MailboxConfiguration>
{
  public GetMailboxConfigurationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  { }

  protected override IReadDAORepository<Domain.Entities.Mailboxes.MailboxConfiguration> GetReadDAORepository()
  {
    return this._context.MailboxConfiguration;
  }

  /// <summary>
  /// Handle forwards the query and token unchanged to the base handler.
  /// </summary>
  public override Task<ICommandResult> Handle(GetMailboxConfigurationsListQuery request, CancellationToken cancellationToken)
  {
    return base.Handle(request, cancellationToken);
  }
}
