/*
 * Carries the full mailbox settings for an update on top of UpdateCommand. It has the same fields
 * as the create command, in a slightly different order, covering sender identity, both servers
 * with their credentials, OAuth data, and how incoming mail becomes issues, comments or redirects.
 */
using System;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands
{
    [SanitizeIgnore]
    public class UpdateMailboxConfigurationCommand : UpdateCommand
    {
        public string Name { get; set; }

        public string SenderEmail { get; set; }

        public string SenderName { get; set; }

        /// <summary>
        /// Each server side has its own enable flag, so one may be set up without the other.
        /// </summary>
        public bool IsOutgoingMailServerEnabled { get; set; }

        public string OutgoingMailServer { get; set; }

        public int OutgoingMailServerPort { get; set; }

        public SmtpSecurityOption OutgoingMailServerSecurity { get; set; }

        public bool IsIncomingMailServerEnabled { get; set; }

        public string IncomingMailServer { get; set; }

        public int IncomingMailServerPort { get; set; }

        public SmtpSecurityOption IncomingMailServerSecurity { get; set; }

        public MailProtocol IncomingMailServerProtocol { get; set; }

        /// <summary>
        /// Credentials are nullable on both sides, as are the OAuth fields, so a request can fill
        /// either set.
        /// </summary>
        public string? OutgoingMailServerUsername { get; set; }

        public string? OutgoingMailServerPassword { get; set; }

        public string? IncomingMailServerUsername { get; set; }

        public string? IncomingMailServerPassword { get; set; }

        /// <summary>
        /// The optional expression belongs with this threading strategy.
        /// </summary>
        public MailThreadingStrategy IncomingMailThreadingStrategy { get; set; }

        public string? IncomingMailThreadingStrategyExpression { get; set; }

        public bool IncomingMailMarkAsReaded { get; set; }

        public int IncomingMailReadWindowHours { get; set; }

        public int IncomingMailSyncInterval { get; set; }

        /// <summary>
        /// The redirect template id and target address are optional and go with this flag.
        /// </summary>
        public bool RedirectDroppedIncomingMails { get; set; }

        public Guid? RedirectDroppedIncomingMailsTemplateId { get; set; }

        public string? RedirectDroppedIncomingMailsTo { get; set; }

        public MailboxAccountType AuthorizationType { get; set; }

        public string? OAuthConfiguration { get; set; }

        public string? OAuthToken { get; set; }

        public bool IsDefault { get; set; }

        public bool CreateIssuesForIncomingMails { get; set; }

        public bool DoNotCreateIssueForForeignMails { get; set; }

        public bool CreateIssueCommentsForIncomingMails { get; set; }

        /// <summary>
        /// The three incoming filters are optional strings.
        /// </summary>
        public string? IncomingMailFromFilter { get; set; }

        public string? IncomingMailHeaderFilter { get; set; }

        public string? IncomingMailSubjectFilter { get; set; }

        public string SplitMarker { get; set; }

        public MailSplitMarkerLocation SplitMarkerLocation { get; set; }

        public bool OutgoingMailPreferSingleMailWithMultipleRecipients { get; set; }
    }
}
