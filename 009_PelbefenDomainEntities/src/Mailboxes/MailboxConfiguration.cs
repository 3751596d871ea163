/*
 * Stores what is needed to send and receive mail through one mailbox. That covers outgoing and
 * incoming server settings with credentials, OAuth settings kept as a JSON string, and rules for
 * turning incoming mail into issues or comments. It also covers redirecting dropped mail, sync
 * state, and removal data. GetOAuthConfigurationObj turns OAuthConfiguration into a
 * MailboxOAuthConfiguration, whose Serialize produces the string to store back. Clone gives a
 * shallow copy.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Domain.Entities.Mailboxes
{
    public class MailboxConfiguration : BaseModel, ICloneable
    {
		public string Name { get; set; }
		public string SenderEmail { get; set; }
		public string SenderName { get; set; }

		public bool IsOutgoingMailServerEnabled { get; set; }
		public string OutgoingMailServer { get; set; }
		public int OutgoingMailServerPort { get; set; }
		public SmtpSecurityOption OutgoingMailServerSecurity { get; set; }

		public bool IsIncomingMailServerEnabled { get; set; }
		public string IncomingMailServer { get; set; }
		public int IncomingMailServerPort { get; set; }
		public SmtpSecurityOption IncomingMailServerSecurity { get; set; }
		public MailProtocol IncomingMailServerProtocol { get; set; }

        // Authorization
        public string OutgoingMailServerUsername { get; set; }
        public string OutgoingMailServerPassword { get; set; }

        [Obsolete]
        public bool OutgoingMailPreferSingleMailWithMultipleRecipients { get; set; }

        public string IncomingMailServerUsername { get; set; }
        public string IncomingMailServerPassword { get; set; }
        public bool IncomingMailMarkAsReaded { get; set; }
        public int IncomingMailReadWindowHours { get; set; }
        public int IncomingMailSyncInterval { get; set; }

		public bool RedirectDroppedIncomingMails { get; set; }
		public Guid? RedirectDroppedIncomingMailsTemplateId { get; set; }
		public string RedirectDroppedIncomingMailsTo { get; set; }
		public Core.NotificationTemplate RedirectDroppedIncomingMailsTemplate { get; set; }

        /// Microsoft Exchange OAuth 2
        public MailboxAccountType AuthorizationType { get; set; }

		public string OAuthConfiguration { get; set; }

		/// <summary>
		/// Parses the string again on every call, so changes to the returned object are lost unless
		/// Serialize writes them back into OAuthConfiguration.
		/// </summary>
		public MailboxOAuthConfiguration GetOAuthConfigurationObj()
        {
            return MailboxOAuthConfiguration.Deserialize(OAuthConfiguration);
        }

        public string OAuthToken { get; set; }

		public DateTime? IssueGenerationTime { get; set; }

		public int LastPop3MailIndex { get; set; }

        public string SplitMarker { get; set; }

        public MailSplitMarkerLocation SplitMarkerLocation { get; set; }

		public bool IsDefault { get; set; }


		public bool CreateIssuesForIncomingMails { get; set; }
		public bool DoNotCreateIssueForForeignMails { get; set; }
        public bool CreateIssueCommentsForIncomingMails { get; set; }

		public string IncomingMailFromFilter { get; set; }

        public string IncomingMailHeaderFilter { get; set; }

        public string IncomingMailSubjectFilter { get; set; }

        public MailThreadingStrategy IncomingMailThreadingStrategy { get; set; }

        public string IncomingMailThreadingStrategyExpression { get; set; }

		public Guid? RemovedById { get; set; }

		public UserIdentityEF RemovedBy { get; set; }

		public DateTime? RemovedDate { get; set; }


		/// <summary>
		/// MemberwiseClone copies field values only. The copy shares reference-type members, such
		/// as RedirectDroppedIncomingMailsTemplate and RemovedBy, with the original, so changing
		/// one of those objects shows through both.
		/// </summary>
		public object Clone()
        {
			return MemberwiseClone();
        }
    }

	public class MailboxOAuthConfiguration
	{
		public MailboxOAuthConfiguration()
		{

		}

		public string TenantId { get; set; }

		public string ClientId { get; set; }

		public string ClientSecret { get; set; }

		public string RequestedScopes { get; set; }

		public string RedirectUrl { get; set; }

		public string OAuthUser { get; set; }


		public string Serialize()
		{
			return JsonConvert.SerializeObject(this);
		}

		/// <summary>
		/// Null, empty or whitespace input gives a new blank configuration instead of null. Any
		/// other text goes to Json.NET, which throws on malformed JSON and returns null for the
		/// literal null.
		/// </summary>
		public static MailboxOAuthConfiguration Deserialize(string serialized)
		{
			if (string.IsNullOrWhiteSpace(serialized))
				return new MailboxOAuthConfiguration();
			return JsonConvert.DeserializeObject<MailboxOAuthConfiguration>(serialized);
		}
	}
}
