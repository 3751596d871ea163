/*
 * Updates a mailbox configuration with its own load, merge and save rather than the shared update
 * path. The stored record is loaded, and blank passwords in the request are replaced by the stored
 * ones. The request is then mapped onto the record, a blank OAuth client secret is restored from
 * the stored configuration, and the edit is committed.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Domain.Entities.Mailboxes;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration.CommandHandlers;

internal class UpdateMailboxConfigurationCommandHandler : UpdateCommandHandler<UpdateMailboxConfigurationCommand, Domain.Entities.Mailboxes.MailboxConfiguration>
{
  public UpdateMailboxConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
  {
  }

  protected override ICRUDDAORepository<Domain.Entities.Mailboxes.MailboxConfiguration> GetCRUDDAORepository()
  {
    return this._context.MailboxConfiguration;
  }

  public override async Task<ICommandResult> Handle(UpdateMailboxConfigurationCommand request, CancellationToken cancellationToken)
  {
    if (request.IsDefault)
    {
      await this._context.MailboxConfiguration.SetAllDefaultAsync(false);
    }


    //get old model
    var dao = await this.GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());
    // When no stored record is found, the empty query result is wrapped and returned, and nothing
    // is edited.
    if (dao.Data.Count == 0)
    {
      return new CommandResult(dao);
    }
    // The old OAuth string is read here because the mapping below replaces the record's values
    // with the request's values.
    var oldOAuthConfiguration = dao.Data[0].OAuthConfiguration;

    // Filling blank passwords into the request before the mapping means the stored passwords, not
    // blanks, are copied back onto the record.
    if (string.IsNullOrWhiteSpace(request.IncomingMailServerPassword))
    {
      request.IncomingMailServerPassword = dao.Data[0].IncomingMailServerPassword;
    }
    if (string.IsNullOrWhiteSpace(request.OutgoingMailServerPassword))
    {
      request.OutgoingMailServerPassword = dao.Data[0].OutgoingMailServerPassword;
    }
    this.mapper.Map(request, dao.Data[0]);

    //update secret
    if (!string.IsNullOrWhiteSpace(dao.Data[0].OAuthConfiguration) && !string.IsNullOrWhiteSpace(oldOAuthConfiguration))
    {
      var newOAuthConfiguration = dao.Data[0].GetOAuthConfigurationObj();
      var storedOAuticonfiguration = MailboxOAuthConfiguration.Deserialize(oldOAuthConfiguration);
      // Example: a stored secret "s1" and a new configuration with an empty ClientSecret end with
      // "s1" serialized back into OAuthConfiguration. A non-empty new secret is kept as sent.
      if (string.IsNullOrWhiteSpace(newOAuthConfiguration.ClientSecret))
      {
        newOAuthConfiguration.ClientSecret = storedOAuticonfiguration.ClientSecret;
        dao.Data[0].OAuthConfiguration = newOAuthConfiguration.Serialize();
      }
    }

    await this.GetCRUDDAORepository().EditAsync(dao.Data[0]);

    await this._context.CommitAsync();

    return new CommandResult(dao);
  }
}
