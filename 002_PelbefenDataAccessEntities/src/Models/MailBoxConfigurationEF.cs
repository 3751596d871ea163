using System;
using System.Collections.Generic;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Configuration of a mailbox from where the system incoming emails and sending the emails.
/// </summary>
public partial class MailBoxConfigurationEF : HorizonEntityBase
{
    /// <summary>
    /// The display name for the mailbox.
    /// </summary>
    public string? Name
    {
        get; set;
    }

    /// <summary>
    /// Sender email address.
    /// </summary>
    public string? SenderEmail
    {
        get; set;
    }

    /// <summary>
    /// Display name for the email sender.
    /// </summary>
    public string? SenderName
    {
        get; set;
    }

    /// <summary>
    /// Flag to manage if the account can use the outgoing mail server.
    /// </summary>
    public bool IsOutgoingMailServerEnabled
    {
        // The outgoing and incoming sides each have their own enable flag, server, port, security
        // and credentials, so one mailbox can send only, receive only, or both.
        get; set;
    }

    /// <summary>
    /// Outgoing mail server.
    /// </summary>
    public string? OutgoingMailServer
    {
        get; set;
    }

    /// <summary>
    /// Outgoing mail server port number.
    /// </summary>
    public int OutgoingMailServerPort
    {
        // A valid port is from 1 to 65535. An unset value is 0, the int default.
        get; set;
    }

    /// <summary>
    /// Outgoing mail server socket ssl.
    /// </summary>
    public int OutgoingMailServerSecurity
    {
        // A plain int code. Its values are not defined in this class.
        get; set;
    }

    /// <summary>
    /// Specifies whether emails are sent to multiple recipients to individual recipients or as one email with multiple recipients entered in the To field. 
    /// If this value is true then "Information About TO field only" will hidden in UI.
    /// </summary>
    public bool OutgoingMailPreferSingleMailWithMultipleRecipients
    {
        // For example, three recipients produce either three separate mails or one mail with all
        // three addresses in To.
        get; set;
    }
    /// <summary>
    /// Flag to manage if the account can use the incomming mail server.
    /// </summary>
    public bool IsIncomingMailServerEnabled
    {
        get; set;
    }

    /// <summary>
    /// Full address of the email server (URL or IP address).
    /// </summary>
    public string IncomingMailServer { get; set; }

    /// <summary>
    /// Defines a custom port number for servers that do not use the default port numbers (non-routine).
    /// </summary>
    public int IncomingMailServerPort
    {
        get; set;
    }

    /// <summary>
    /// Use SSL or TLS to securely connect to the server.
    /// </summary>
    public int IncomingMailServerSecurity
    {
        get; set;
    }

    /// <summary>
    /// Incoming server protocol ( not mail app protocol! ).
    /// 1. IMAP
    /// 2. POP
    /// </summary>
    public int IncomingMailServerProtocol
    {
        // A plain int, not an enum. Only the POP path uses LastPop3MailIndex, while the read
        // window and sync interval are marked for IMAP.
        get; set;
    }

    /// <summary>
    /// Outgoing mail server username
    /// </summary>
    public string OutgoingMailServerUsername
    {
        get; set;
    }

    /// <summary>
    /// Outgoing mail server password
    /// </summary>
    public string OutgoingMailServerPassword
    {
        get; set;
    }

    /// <summary>
    /// Incoming mail server username
    /// </summary>
    public string IncomingMailServerUsername
    {
        get; set;
    }

    /// <summary>
    /// Incoming mail server password
    /// </summary>
    public string IncomingMailServerPassword
    {
        get; set;
    }

    /// <summary>
    /// Mark the emails as readed on server.
    /// </summary>
    public bool IncomingMailMarkAsReaded
    {
        get; set;
    }

    /// <summary>
    /// Read email in time intrevalum (hours) starts without the last read. (IMAP)
    /// </summary>
    public int IncomingMailReadWindowHours
    {
        // Hours. For example, 48 covers the last two days.
        get; set;
    }

    /// <summary>
    /// After reading the emails, some of the emails are on the mail server only. 
    /// If there is no time by which the emails have been read, we do not see which emails we have already read here. 
    /// The default value is 7 days. (IMAP)
    /// </summary>
    public int IncomingMailSyncInterval
    {
        get; set;
    }

    /// <summary>
    /// The configured account authorization settings
    /// </summary>
    public MailboxAccountType AuthorizationType
    {
        // OAuthConfiguration and OAuthToken below are JSON text that belong with this account type
        // setting.
        get; set;
    }

    /// <summary>
    /// JSON serialized data
    /// </summary>
    public string? OAuthConfiguration
    {
        get; set;
    }

    /// <summary>
    /// JSON serialized token information
    /// </summary>
    public string? OAuthToken
    {
        get; set;
    }

    public DateTime? IssueGenerationTime
    {
        get; set;
    }

    /// <summary>
    /// If we use the basic protocol (POP3) we need to use this property.
    /// Because the protocol unavailability supported a custom sequent/indexing.
    /// </summary>
    public int LastPop3MailIndex
    {
        get; set;
    }

    /// <summary>
    /// Flag to determine if this account will be used by default or not.
    /// </summary>
    public bool IsDefault
    {
        // Nothing in this class keeps IsDefault true on only one mailbox.
        get; set;
    }

    /// <summary>
    /// If true and mailbox is incoming thread mailserver this mailbox will create issues for incoming mails.
    /// </summary>
    public bool CreateIssuesForIncomingMails
    {
        // Issue creation and comment creation are separate flags. Both are described as applying
        // only when the mailbox reads incoming mail.
        get; set;
    }

    /// <summary>
    /// Do not create issue for foreign mails.
    /// </summary>
    public bool DoNotCreateIssueForForeignMails
    {
        get; set;
    }

    /// <summary>
    /// If true and mailbox is incoming thread mailserver this mailbox will create issue comments for incoming mails.
    /// </summary>
    public bool CreateIssueCommentsForIncomingMails
    {
        get; set;
    }

    /// <summary>
    /// Incoming mail filter setting.
    /// If empty all sender is allowed.
    /// </summary>
    public string? IncomingMailFromFilter
    {
        // When this is null or empty, every sender is allowed. The header and subject filters
        // carry no such note.
        get; set;
    }

    /// <summary>
    /// Incoming mail filter setting
    /// </summary>
    public string? IncomingMailHeaderFilter
    {
        get; set;
    }

    /// <summary>
    /// Incoming mail filter setting
    /// </summary>
    public string? IncomingMailSubjectFilter
    {
        get; set;
    }
    /// <summary>
    /// This feature determines in which issue the system should place the email.
    /// Methods:
    /// - If it is a response to another email, it is placed in the issue that was created for that email. 
    /// - Based on subject line
    /// - Based on uniq ID in the message body
    /// - Track reply
    /// </summary>
    public MailThreadingStrategy IncomingMailThreadingStrategy
    {
        get; set;
    }

    /// <summary>
    /// Special expression that need to be processed when trying to find the target issue of incoming mail.
    /// </summary>
    public string? IncomingMailThreadingStrategyExpression
    {
        // Read together with IncomingMailThreadingStrategy.
        get; set;
    }

    /// <summary>
    /// Determines whether the system should forward any emails that were dropped incoming from the message server.
    /// </summary>
    public bool RedirectDroppedIncomingMails
    {
        get; set;
    }

    /// <summary>
    /// Template of notification that defines the creation of mail that will be sent out after the mail in invalid.
    /// </summary>
    public Guid? RedirectDroppedIncomingMailsTemplateId
    {
        // Key of RedirectDroppedIncomingMailsTemplate. It works with RedirectDroppedIncomingMails
        // and RedirectDroppedIncomingMailsTo as one group of settings.
        get; set;
    }

    /// <summary>
    /// The recipients to whom the report of current (uninterpretable for system) incoming mail message should be sent.
    /// </summary>
    public string? RedirectDroppedIncomingMailsTo
    {
        // A single string, so all recipients share it.
        get; set;
    }

    /// <summary>
    /// When sending an email between systems, it is possible that several issues are in the message.
    /// This situation occurs when the email sent by issue forwards to the issue because the message is delayed.
    /// This marker is used to separate these messages.
    /// </summary>
    public string SplitMarker
    {
        // Declared as non-nullable string, but under #nullable disable a null value is still
        // possible.
        get; set;
    }

    /// <summary>
    /// Location of split marker with the message of the email.
    /// When sending an email, there are issues that we split the content of the email in a different place with 
    /// special text.options based on where there is pos(toFirstSplitMarker) or neg(fromLastSplitMarker) index.
    /// </summary>
    public MailSplitMarkerLocation SplitMarkerLocation
    {
        get; set;
    }

    public NotificationTemplateEF RedirectDroppedIncomingMailsTemplate
    {
        get; set;
    }

    /// <summary>
    /// Inverse side: the issues linked to this mailbox.
    /// </summary>
    public ICollection<IssueEF> Issue
    {
        get; set;
    }

    /// <summary>
    /// Removal is recorded in RemovedDate and RemovedById rather than in a full audit region.
    /// </summary>
    public Guid? RemovedById
    {
        get; set;
    }

    public UserIdentityEF RemovedBy
    {
        get; set;
    }

    public DateTime? RemovedDate
    {
        get; set;
    }
}
