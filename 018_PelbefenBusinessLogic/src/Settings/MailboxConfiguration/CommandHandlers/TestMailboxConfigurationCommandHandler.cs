/*
 * Checks submitted mailbox settings against the mail servers without storing them. When an
 * existing Id is given, blank passwords are filled from the stored record, so the settings can be
 * tested without retyping them. The outgoing server is tested first, with an optional test
 * message, and then the incoming server. Each failure adds a localized error and sets
 * UnprocessableEntity, and a failure in one check does not stop the other.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using MimeKit;

namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration.CommandHandlers;

public class TestMailboxConfigurationCommandHandler : IRequestHandler<TestMailboxConfigurationCommand, ICommandResult>
{
  private readonly IMapper mapper;
  private readonly IStringLocalizer<TestMailboxConfigurationCommandHandler> localizer;
  private readonly DAOContext daoContext;

  public TestMailboxConfigurationCommandHandler(DAOContext daoContext, IMapper mapper, IStringLocalizer<TestMailboxConfigurationCommandHandler> localizer)
  {
    this.mapper = mapper;
    this.localizer = localizer;
    this.daoContext = daoContext;
  }

  /// <summary>
  /// Tests the mailbox servers from the submitted settings without saving them. A fresh Id and the
  /// context's DralaDexId are given to a temporary entity.
  /// </summary>
  public async Task<ICommandResult> Handle(TestMailboxConfigurationCommand request, CancellationToken cancellationToken)
  {
    var dao = this.mapper.Map<Domain.Entities.Mailboxes.MailboxConfiguration>(request.MailboxConfiguration);
    dao.Id = Guid.NewGuid();
    dao.DralaDexId = this.daoContext.DralaDexId;
    if (request.Id.HasValue)
    {
      // The stored record supplies only the passwords the request left blank or whitespace. A
      // password that was typed in is kept.
      var daoOld = (await this.daoContext.MailboxConfiguration.GetAsync(request.Id.Value, new DataQuery())).Data.FirstOrDefault();
      if (string.IsNullOrWhiteSpace(request.MailboxConfiguration.IncomingMailServerPassword))
      {
        dao.IncomingMailServerPassword = daoOld.IncomingMailServerPassword;
      }
      if (string.IsNullOrWhiteSpace(request.MailboxConfiguration.OutgoingMailServerPassword))
      {
        dao.OutgoingMailServerPassword = daoOld.OutgoingMailServerPassword;
      }
    }

    var result = new CommandResult(ResultStatus.OK);
    if (dao.IsOutgoingMailServerEnabled)
    {
      try
      {
        // As the two calls show, the second argument of TestConnection is true for the outgoing
        // server and false for the incoming server.
        await Core.Services.Mailbox.TestConnection(dao, true);
        // A test message is sent only after the outgoing connection test passes and only when a
        // recipient is given. The recipient address also serves as its display name.
        if (!string.IsNullOrWhiteSpace(request.RecipientMailAddress))
        {
          var message = new MimeMessage();
          message.From.Add(new MailboxAddress(dao.SenderName, dao.SenderEmail));
          message.To.Add(new MailboxAddress(request.RecipientMailAddress, request.RecipientMailAddress));
          message.Subject = "Test message from Pelbefen";
          var bodyBuilder = new BodyBuilder();
          bodyBuilder.TextBody = "Test for mailbox: " + dao.Name;
          message.Body = bodyBuilder.ToMessageBody();
          await Core.Services.Mailbox.SendMailAsync(dao, message);
        }
      }
      catch (Exception ex)
      {
        // The error is added under an empty key, with the exception message appended after the
        // localized prefix and a colon.
        result.AddErrorMessage("", this.localizer["Outgoing server validation error"].Value + ": " + ex.Message);
        result.CommandStatus = ResultStatus.UnprocessableEntity;
      }
    }
    if (dao.IsIncomingMailServerEnabled)
    {
      try
      {
        await Core.Services.Mailbox.TestConnection(dao, false);
      }
      catch (Exception ex)
      {
        result.AddErrorMessage("", this.localizer["Incomming server validation error"].Value + ": " + ex.Message);
        result.CommandStatus = ResultStatus.UnprocessableEntity;
      }
    }
    // Data is set after both checks, whatever status they left, so a caller must read the status
    // to see whether a check failed.
    result.Data = new List<string>() { "Ok" };
    return result;
  }

}
