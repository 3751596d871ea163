/*
 * MediatR request answered with an ICommandResult, carrying mailbox settings, a recipient address
 * and an optional Id.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;

public class TestMailboxConfigurationCommand : IRequest<ICommandResult>
{
    public Guid? Id { get; set; }

    public CreateMailboxConfigurationCommand MailboxConfiguration { get; set; }

    public string RecipientMailAddress { get; set; }
}
