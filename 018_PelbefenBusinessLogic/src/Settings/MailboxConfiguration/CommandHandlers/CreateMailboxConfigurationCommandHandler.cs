/*
 * Creates a mailbox configuration through the shared create handler. When the new configuration is
 * marked as default, the default flag is first cleared on the stored configurations.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration.CommandHandlers;

public class CreateMailboxConfigurationCommandHandler : CreateCommandHandler<CreateMailboxConfigurationCommand, Domain.Entities.Mailboxes.MailboxConfiguration>
{
  public CreateMailboxConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override ICRUDDAORepository<Domain.Entities.Mailboxes.MailboxConfiguration> GetCRUDDAORepository()
  {
    return this._context.MailboxConfiguration;
  }
  public override async Task<ICommandResult> Handle(CreateMailboxConfigurationCommand request, CancellationToken cancellationToken)
  {
    // The reset is awaited before base.Handle runs, so the new record is processed afterwards with
    // its own IsDefault value. When IsDefault is false, no other record is touched.
    if (request.IsDefault)
    {
      await this._context.MailboxConfiguration.SetAllDefaultAsync(false);
    }
    return await base.Handle(request, cancellationToken);
  }
}
