/*
 * Deletes a mailbox configuration without using the shared delete path. Handle does not call the
 * base handler; it calls SoftRemoveAsync with the Id and the calling user's IdentityId, then
 * returns the Id.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration.CommandHandlers;

internal class DeleteMailboxConfigurationCommandHandler : DeleteCommandHandler<DeleteMailboxConfigurationCommand, Domain.Entities.Mailboxes.MailboxConfiguration>
{
  /// <summary>
  /// Supplies the IdentityId that is passed to SoftRemoveAsync together with the record Id.
  /// </summary>
  public ICallingUserService userService;
  public DeleteMailboxConfigurationCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService) : base(context, mapper)
  {
    this.userService = userService;
  }

  protected override ICRUDDAORepository<Domain.Entities.Mailboxes.MailboxConfiguration> GetCRUDDAORepository()
  {
    return this._context.MailboxConfiguration;
  }

  public override async Task<ICommandResult> Handle(DeleteMailboxConfigurationCommand request, CancellationToken cancellationToken)
  {
    await this._context.MailboxConfiguration.SoftRemoveAsync(request.Id, this.userService.IdentityId);
    // The command result carries only the requested Id.
    return new CommandResult(request.Id);
  }
}
