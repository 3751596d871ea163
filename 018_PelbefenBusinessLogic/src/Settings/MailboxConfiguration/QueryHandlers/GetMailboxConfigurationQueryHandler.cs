/*
 * Answers the single mailbox configuration query through the shared GetQueryHandler, which reads
 * from the MailboxConfiguration repository returned below. This class adds no logic of its own.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Queries;
namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration.QueryHandlers;

public class GetMailboxConfigurationQueryHandler : GetQueryHandler<GetMailboxConfigurationQuery, Domain.Entities.Mailboxes.MailboxConfiguration>
{
  public GetMailboxConfigurationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override IReadDAORepository<Domain.Entities.Mailboxes.MailboxConfiguration> GetReadDAORepository()
  {
    return this._context.MailboxConfiguration;
  }
}
