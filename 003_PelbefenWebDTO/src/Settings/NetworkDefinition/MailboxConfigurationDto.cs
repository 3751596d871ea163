/*
 * Returns a stored mailbox configuration: sender identity, outgoing and incoming server settings
 * with their credentials, OAuth data, threading and split-marker rules, and how incoming mail
 * becomes issues or comments.
 */
using System;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.NetworkDefinition
{
    public class MailboxConfigurationDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string SenderEmail { get; set; }

        public string SenderName { get; set; }

        /// <summary>
        /// Each server side has its own enable flag next to its host, port and security settings.
        /// </summary>
        public bool IsOutgoingMailServerEnabled { get; set; }

        public string OutgoingMailServer { get; set; }

        public int OutgoingMailServerPort { get; set; }

        public SmtpSecurityOption OutgoingMailServerSecurity { get; set; }

        public bool OutgoingMailPreferSingleMailWithMultipleRecipients { get; set; }

        public bool IsIncomingMailServerEnabled { get; set; }

        public string IncomingMailServer { get; set; }

        public int IncomingMailServerPort { get; set; }

        public SmtpSecurityOption IncomingMailServerSecurity { get; set; }

        public MailProtocol IncomingMailServerProtocol { get; set; }

        /// <summary>
        /// Both sides carry their own nullable user name and password.
        /// </summary>
        public string? OutgoingMailServerUsername { get; set; }

        public string? OutgoingMailServerPassword { get; set; }

        public string? IncomingMailServerUsername { get; set; }

        public string? IncomingMailServerPassword { get; set; }

        public bool IncomingMailMarkAsReaded { get; set; }

        public int IncomingMailReadWindowHours { get; set; }

        public int IncomingMailSyncInterval { get; set; }

        /// <summary>
        /// The redirect target and template are nullable and belong with this flag.
        /// </summary>
        public bool RedirectDroppedIncomingMails { get; set; }

        public Guid? RedirectDroppedIncomingMailsTemplateId { get; set; }

        public string? RedirectDroppedIncomingMailsTo { get; set; }

        /// <summary>
        /// The authorization type sits beside the nullable OAuth configuration and token.
        /// </summary>
        public MailboxAccountType AuthorizationType { get; set; }

        public string? OAuthConfiguration { get; set; }

        public string? OAuthToken { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Three flags set whether incoming mail creates issues, skips foreign mails, or adds issue
        /// comments.
        /// </summary>
        public bool CreateIssuesForIncomingMails { get; set; }

        public bool DoNotCreateIssueForForeignMails { get; set; }

        public bool CreateIssueCommentsForIncomingMails { get; set; }

        /// <summary>
        /// Optional from, header and subject filters for incoming mail.
        /// </summary>
        public string? IncomingMailFromFilter { get; set; }

        public string? IncomingMailHeaderFilter { get; set; }

        public string? IncomingMailSubjectFilter { get; set; }

        public MailThreadingStrategy IncomingMailThreadingStrategy { get; set; }

        public string IncomingMailThreadingStrategyExpression { get; set; }

        /// <summary>
        /// SplitMarker and SplitMarkerLocation travel together as a pair.
        /// </summary>
        public string SplitMarker { get; set; }

        public MailSplitMarkerLocation SplitMarkerLocation { get; set; }
    }
}
