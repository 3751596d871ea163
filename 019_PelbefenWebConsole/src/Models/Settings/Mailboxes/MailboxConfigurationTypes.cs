/*
 * View models for the mailbox configuration settings page. An abstract base holds the shared
 * settings. A classic IMAP/POP3-plus-SMTP branch has username/password and Microsoft OAuth
 * variants, and there is also a Microsoft Graph variant. MailboxConfigurationPageVM.FromDto picks
 * the subclass from the DTO's AuthorizationType, maps it with AutoMapper, then decrypts passwords
 * or deserializes OAuth settings. ToCreateCommand and ToUpdateCommand do the reverse: they map
 * back and then encrypt passwords or serialize OAuth settings. Validation chains through the
 * overrides, each subclass yielding its own errors before its base's.
 */
using AutoMapper;

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.Console.Controllers;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.DTO.Settings.MailboxConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Pelbefen.Web.Console.Models.Settings.Mailboxes
{
	// standard email client like thunderbird, outlook etc.
	public class ClassicMailboxConfigurationVM : MailboxConfigurationVM
	{
		/// <summary>
		/// Fills both drop-downs with the enum name as text and the enum's integer as value, so
		/// MailProtocol.IMAP gives text "IMAP" and value its int as a string. "Value" and "Text"
		/// name the SelectListItem properties each option reads. Unlike the lists in
		/// MailboxConfigurationPageVM.Initialize, these texts are not localized.
		/// </summary>
		public ClassicMailboxConfigurationVM()
		{
			var protocols = new List<SelectListItem>
			{
				new SelectListItem(MailProtocol.IMAP.ToString(), ((int)MailProtocol.IMAP).ToString()),
				new SelectListItem(MailProtocol.POP3.ToString(), ((int)MailProtocol.POP3).ToString())
			};
			this.AvalaibleMailProtocols = new SelectList(protocols, "Value", "Text");
			var securityOptions = new List<SelectListItem>
			{
				new SelectListItem(SmtpSecurityOption.Auto.ToString(), ((int)SmtpSecurityOption.Auto).ToString()),
				new SelectListItem(SmtpSecurityOption.None.ToString(), ((int)SmtpSecurityOption.None).ToString()),
				new SelectListItem(SmtpSecurityOption.SslOnConnect.ToString(), ((int)SmtpSecurityOption.SslOnConnect).ToString()),
				new SelectListItem(SmtpSecurityOption.StartTls.ToString(), ((int)SmtpSecurityOption.StartTls).ToString()),
				new SelectListItem(SmtpSecurityOption.StartTlsWhenAvalaible.ToString(), ((int)SmtpSecurityOption.StartTlsWhenAvalaible).ToString()),
			};
			this.AvalaibleOutgoingMailServerSecurity = new SelectList(securityOptions, "Value", "Text");
		}
		public SelectList AvalaibleMailProtocols { get; set; }
		public SelectList AvalaibleOutgoingMailServerSecurity { get; set; }

		#region outgoing Mail definition
		[Display(Name = "OutgoingMailServer")]
		public string OutgoingMailServer { get; set; }

		[Display(Name = "OutgoingMailServerPort")]
		public int OutgoingMailServerPort { get; set; }

		[Display(Name = "Security")]
		public SmtpSecurityOption OutgoingMailServerSecurity { get; set; }
		#endregion outgoing Mail definition

		#region incoming Mail definition
		[Display(Name = "IncomingMailServer")]
		public string IncomingMailServer { get; set; }
		[Display(Name = "IncomingMailServerPort")]
		public int IncomingMailServerPort { get; set; }
		[Display(Name = "Security")]
		public SmtpSecurityOption IncomingMailServerSecurity { get; set; }
		[Display(Name = "IncomingMailServerProtocol")]
		public MailProtocol IncomingMailServerProtocol { get; set; }

		#endregion incoming Mail definition

		/// <summary>
		/// Sender name, sender email and outgoing server are required only while
		/// IsOutgoingMailServerEnabled is true, and the base constructor sets it true by default.
		/// As an iterator, nothing here runs and no localizer is resolved until the results are
		/// enumerated. GetRequiredService throws if no IStringLocalizer for the controller is
		/// registered.
		/// </summary>
		public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (IsOutgoingMailServerEnabled)
			{
				IStringLocalizer<MailboxConfigurationsController> localizer = validationContext.GetRequiredService<IStringLocalizer<MailboxConfigurationsController>>();
				if (string.IsNullOrEmpty(this.SenderName))
				{
					yield return new ValidationResult(localizer["Sender name is required!"].Value, new[] { nameof(this.SenderName) });
				}
				if (string.IsNullOrEmpty(this.SenderEmail))
				{
					yield return new ValidationResult(localizer["Sender email is required!"].Value, new[] { nameof(this.SenderEmail) });
				}

				if (string.IsNullOrEmpty(this.OutgoingMailServer))
				{
					yield return new ValidationResult(localizer["Outgoing Mail Server is required!"].Value, new[] { nameof(this.OutgoingMailServer) });
				}
			}

			// Base results follow this class's own, so a chained call yields subclass errors
			// first, then these, then the threading-expression check.
			foreach (ValidationResult validationResult in base.Validate(validationContext))
			{
				yield return validationResult;
			}
		}
	}

	/// <summary>
	/// Wraps one mailbox configuration for the modal dialog, together with the localized
	/// threading-strategy and authorization-type lists.
	/// </summary>
	public class MailboxConfigurationPageVM : ModalContentVM
	{
		public SelectList AvalaibleMailThreadingStrategies { get; set; }
		public SelectList AvalaibleMailboxAuthorizationTypes { get; set; }
		[Required]
		public MailboxConfigurationVM MailboxConfiguration { get; set; }

		/// <summary>
		/// A new page starts with a username/password configuration, so a blank create form has a
		/// concrete subclass and defaults; FromDto replaces it when editing.
		/// </summary>
		public MailboxConfigurationPageVM() : base("MailboxConfigurations/MailboxConfigurationView")
		{
			// The header filter is a semicolon-separated list of entries, each a header name, a
			// colon and comma-separated values, such as "Precedence:bulk,list,junk". Per its
			// display name, the sync interval of 1 is in minutes.
			MailboxConfiguration = new UsernamePasswordClassicMailboxConfigurationVM()
			{
				IncomingMailFromFilter = "noreply",
				IncomingMailHeaderFilter = @"Auto-Submitted:auto-generated,auto-replied,auto-notified;Precedence:bulk,list,junk;X-Auto-Response-Suppress:All,OOF,DR,RN,NRN;X-Autorespond:true;X-Out-Of-Office:true;Return-Path:<>",
				IncomingMailSyncInterval = 1,
			};
		}

		/// <summary>
		/// Builds both lists from localized texts, using the enum integers as values. Both lists
		/// stay null until this runs, so code that builds the page without FromDto must call it
		/// before rendering.
		/// </summary>
		public void Initialize(IStringLocalizer localizer)
		{
			var threadingStrategies = new[]
			{
				new SelectListItem(localizer["Hybrid"].Value, ((int)MailThreadingStrategy.Hybrid).ToString()),
				new SelectListItem(localizer["Only by issue number in topic"].Value, ((int)MailThreadingStrategy.OnlyByIssueNumberInTopic).ToString()),
				new SelectListItem(localizer["By expression in the subject"].Value, ((int)MailThreadingStrategy.ByExpressionInSubject).ToString()),
				new SelectListItem(localizer["By expression in the body"].Value, ((int)MailThreadingStrategy.ByExpressionInBody).ToString()),
			};

			this.AvalaibleMailThreadingStrategies = new SelectList(threadingStrategies, "Value", "Text"); ;

			var authorizationType = new[]
			{
				new SelectListItem(localizer["Standard mail server - username, password"].Value, ((int)MailboxAccountType.UsernamePassword).ToString()),
				new SelectListItem(localizer["Standard mail server - Microsoft account"].Value, ((int)MailboxAccountType.MicrosoftOAuth).ToString()),
				new SelectListItem(localizer["Microsoft Graph"].Value, ((int)MailboxAccountType.MicrosoftGraph).ToString())
			};
			this.AvalaibleMailboxAuthorizationTypes = new SelectList(authorizationType, "Value", "Text");
		}

		/// <summary>
		/// Creates the page, fills its lists and maps the DTO into the matching subclass. It then
		/// undoes the storage form per subclass: passwords are decrypted, and OAuth settings are
		/// deserialized.
		/// </summary>
		public static MailboxConfigurationPageVM FromDto(MailboxConfigurationDto dto, IMapper mapper, IStringLocalizer localizer)
		{
			MailboxConfigurationPageVM model = new MailboxConfigurationPageVM();
			model.Initialize(localizer);
			// Any other AuthorizationType throws SwitchExpressionException carrying the value, so
			// a new MailboxAccountType needs a branch here and in FromAccountType.
			model.MailboxConfiguration = dto.AuthorizationType switch
			{
				MailboxAccountType.UsernamePassword => mapper.Map<UsernamePasswordClassicMailboxConfigurationVM>(dto),
				MailboxAccountType.MicrosoftOAuth => mapper.Map<MicrosoftOAuthClassicMailboxConfigurationVM>(dto),
				MailboxAccountType.MicrosoftGraph => mapper.Map<MicrosoftGraphMailboxConfigurationVM>(dto),
				_ => throw new SwitchExpressionException(dto.AuthorizationType),
			};

			if (model.MailboxConfiguration is UsernamePasswordClassicMailboxConfigurationVM classicModel)
			{
				// Decrypt reverses the Encrypt calls in ToCreateCommand/ToUpdateCommand. A null or
				// empty stored value becomes string.Empty without calling Decrypt.
				classicModel.OutgoingMailServerPassword = string.IsNullOrEmpty(classicModel.OutgoingMailServerPassword) ? string.Empty : SecretCryptography.Decrypt(classicModel.OutgoingMailServerPassword);
				classicModel.IncomingMailServerPassword = string.IsNullOrEmpty(classicModel.IncomingMailServerPassword) ? string.Empty : SecretCryptography.Decrypt(classicModel.IncomingMailServerPassword);

				// A blank outgoing username reads back as no authorization. This mirrors the
				// command builders, which store an empty username when NoAuthorization is ticked.
				if (string.IsNullOrWhiteSpace(classicModel.OutgoingMailServerUsername))
				{
					classicModel.OutgoingMailServerNoAuthorization = true;
				}
			}

			// The DTO holds OAuth settings as one serialized value; deserializing it here replaces
			// the defaults set by the subclass constructor. The OAuth and Graph classes share no
			// base for this property, hence two separate checks.
			if (model.MailboxConfiguration is MicrosoftOAuthClassicMailboxConfigurationVM microsoftOAuthClassicModel)
			{
				microsoftOAuthClassicModel.OAuthConfiguration = MailboxOAuthConfigurationVM.Deserialize(dto.OAuthConfiguration);
			}

			if (model.MailboxConfiguration is MicrosoftGraphMailboxConfigurationVM graphModel)
			{
				graphModel.OAuthConfiguration = MailboxOAuthConfigurationVM.Deserialize(dto.OAuthConfiguration);
			}

			return model;
		}
	}

	/// <summary>
	/// Because the class is abstract, the default binder cannot create it, so this attribute makes
	/// the named binder type handle posted forms.
	/// </summary>
	[ModelBinder(BinderType = typeof(AbstractModelBinder))]
	public abstract class MailboxConfigurationVM : IValidatableObject
	{
		/// <summary>
		/// Gives the full runtime type name of the concrete subclass, e.g.
		/// "Pelbefen.Web.Console.Models.Settings.Mailboxes.MicrosoftGraphMailboxConfigurationVM".
		/// With no setter, model binding cannot change it.
		/// </summary>
		public string Type { get { return this.GetType().ToString(); } }
		public bool EditMode { get; set; }
		public Guid? Id { get; set; }
		[Required(ErrorMessage = "Name is required!")]
		[Display(Name = "Name")]
		public string Name { get; set; }

		public bool IsOutgoingMailServerEnabled { get; set; }

		public bool IsIncomingMailServerEnabled { get; set; }

		[Display(Name = "ServerType")]
		public MailboxAccountType AuthorizationType { get; set; }

		[Display(Name = "IsDefault")]
		public bool IsDefault { get; set; }

		[Display(Name = "CreateIssuesForIncomingMails")]
		public bool CreateIssuesForIncomingMails { get; set; }

		[Display(Name = "DoNotCreateIssueForForeignMails")]
		public bool DoNotCreateIssueForForeignMails { get; set; }

		[Display(Name = "CreateIssueCommentsForIncomingMails")]
		public bool CreateIssueCommentsForIncomingMails { get; set; }

		[Display(Name = "IncomingMailFromFilter")]
		public string IncomingMailFromFilter { get; set; }
		[Display(Name = "IncomingMailHeaderFilter")]
		public string IncomingMailHeaderFilter { get; set; }
		[Display(Name = "IncomingMailSubjectFilter")]
		public string IncomingMailSubjectFilter { get; set; }
		[Display(Name = "IncomingMailMarkAsReaded")]
		public bool IncomingMailMarkAsReaded { get; set; }
		[Display(Name = "Synchronization interval (minutes)")]
		public int IncomingMailSyncInterval { get; set; }
		[Display(Name = "Mail threading strategy")]
		public MailThreadingStrategy IncomingMailThreadingStrategy { get; set; }
		[Display(Name = "Regular expression")]
		public string IncomingMailThreadingStrategyExpression { get; set; }
		[Display(Name = "Redirect incoming mail in case of error")]
		public bool RedirectDroppedIncomingMails { get; set; }
		[Display(Name = "Redirection template")]
		public Guid? RedirectDroppedIncomingMailsTemplateId { get; set; }
		[Display(Name = "Redirection address")]
		public string RedirectDroppedIncomingMailsTo { get; set; }
		[Display(Name = "IncomingMailReadWindowHours")]
		public int IncomingMailReadWindowHours { get; set; } = 24;
		[Display(Name = "Split marker")]
		public string SplitMarker { get; set; }

		[Display(Name = "Split marker location")]
		public MailSplitMarkerLocation SplitMarkerLocation { get; set; }

		[Display(Name = "Prefer single mail with multiple recipients")]
		public bool OutgoingMailPreferSingleMailWithMultipleRecipients { get; set; }

		[Display(Name = "SenderEmail")]
		[Required]
		public string SenderEmail { get; set; }

		[Display(Name = "SenderName")]
		[Required]
		public string SenderName { get; set; }

		/// <summary>
		/// Outgoing mail starts enabled, so ClassicMailboxConfigurationVM's sender and server
		/// checks apply to a new object until the flag is cleared.
		/// </summary>
		public MailboxConfigurationVM()
		{
			IsOutgoingMailServerEnabled = true;
		}

		/// <summary>
		/// Only applies when incoming mail is enabled and the strategy reads an expression from
		/// subject or body; Hybrid and OnlyByIssueNumberInTopic need none. The check uses
		/// IsNullOrEmpty, so a whitespace-only expression passes.
		/// </summary>
		public virtual IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (string.IsNullOrEmpty(IncomingMailThreadingStrategyExpression) && IsIncomingMailServerEnabled && (IncomingMailThreadingStrategy == MailThreadingStrategy.ByExpressionInSubject || IncomingMailThreadingStrategy == MailThreadingStrategy.ByExpressionInBody))
			{
				IStringLocalizer<MailboxConfigurationsController> localizer = validationContext.GetRequiredService<IStringLocalizer<MailboxConfigurationsController>>();
				yield return new ValidationResult(localizer["Regular expression is required!"].Value, new[] { nameof(IncomingMailThreadingStrategyExpression) });
			}
		}

		/// <summary>
		/// Plain AutoMapper mapping. Subclasses call this first, then overwrite the fields that
		/// need encryption or serialization.
		/// </summary>
		public virtual CreateMailboxConfigurationCommand ToCreateCommand(IMapper mapper)
		{
			CreateMailboxConfigurationCommand command = mapper.Map<CreateMailboxConfigurationCommand>(this);
			return command;
		}
		public virtual UpdateMailboxConfigurationCommand ToUpdateCommand(IMapper mapper)
		{
			UpdateMailboxConfigurationCommand command = mapper.Map<UpdateMailboxConfigurationCommand>(this);
			return command;
		}

		/// <summary>
		/// Returns a blank view model with constructor defaults, so the OAuth subclasses get
		/// default OAuth settings. Unknown values throw SwitchExpressionException.
		/// </summary>
		public static MailboxConfigurationVM FromAccountType(MailboxAccountType accountType)
		{
			return accountType switch
			{
				MailboxAccountType.UsernamePassword => new UsernamePasswordClassicMailboxConfigurationVM(),
				MailboxAccountType.MicrosoftOAuth => new MicrosoftOAuthClassicMailboxConfigurationVM(),
				MailboxAccountType.MicrosoftGraph => new MicrosoftGraphMailboxConfigurationVM(),
				var _ => throw new SwitchExpressionException(accountType)
			};
		}
	}

	#region classic, UsernamePassword
	/// <summary>
	/// Passwords are plain text in this object and are encrypted only when it is turned into a
	/// command.
	/// </summary>
	public class UsernamePasswordClassicMailboxConfigurationVM : ClassicMailboxConfigurationVM
	{
		#region incoming Mail definition
		[Display(Name = "Username")]
		public string IncomingMailServerUsername { get; set; }
		[Display(Name = "Password")]
		public string IncomingMailServerPassword { get; set; }
		#endregion incoming Mail definition

		#region outgoing Mail definition
		[Display(Name = "Username")]
		public string OutgoingMailServerUsername { get; set; }
		[Display(Name = "Password")]
		public string OutgoingMailServerPassword { get; set; }
		[Display(Name = "NoAuthorization")]
		public bool OutgoingMailServerNoAuthorization { get; set; }
		#endregion outgoing Mail definition

		/// <summary>
		/// The localizer is resolved on every enumeration, even when no error is found, so it must
		/// be registered. Incoming username is required only if incoming mail is enabled. Outgoing
		/// password is required only if outgoing mail is enabled and NoAuthorization is unticked.
		/// </summary>
		public override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			IStringLocalizer<MailboxConfigurationsController> localizer = validationContext.GetRequiredService<IStringLocalizer<MailboxConfigurationsController>>();
			if (string.IsNullOrEmpty(this.IncomingMailServerUsername) && IsIncomingMailServerEnabled)
			{
				yield return new ValidationResult(localizer["Username is required!"].Value, new[] { nameof(this.IncomingMailServerUsername) });
			}

			if (string.IsNullOrEmpty(this.OutgoingMailServerPassword) && IsOutgoingMailServerEnabled && !this.OutgoingMailServerNoAuthorization)
			{
				yield return new ValidationResult(localizer["Password is required!"].Value, new[] { nameof(this.OutgoingMailServerPassword) });
			}

			foreach (ValidationResult validationResult in base.Validate(validationContext))
			{
				yield return validationResult;
			}
		}

		/// <summary>
		/// A typed password "p" becomes Encrypt("p") on the command, and an empty password becomes
		/// null.
		/// </summary>
		public override CreateMailboxConfigurationCommand ToCreateCommand(IMapper mapper)
		{
			CreateMailboxConfigurationCommand command = base.ToCreateCommand(mapper);
			command.OutgoingMailServerPassword = string.IsNullOrEmpty(OutgoingMailServerPassword) ? null : SecretCryptography.Encrypt(OutgoingMailServerPassword);
			command.IncomingMailServerPassword = string.IsNullOrEmpty(IncomingMailServerPassword) ? null : SecretCryptography.Encrypt(IncomingMailServerPassword);
			// This runs after the password assignments, so it overrides them: the username is
			// emptied and the outgoing password becomes the encryption of an empty string,
			// whatever was typed. Moving it earlier would let the typed password through.
			if (OutgoingMailServerNoAuthorization)
			{
				command.OutgoingMailServerUsername = "";
				command.OutgoingMailServerPassword = SecretCryptography.Encrypt("");
			}
			return command;
		}

		/// <summary>
		/// Same conversion as ToCreateCommand, applied to the update command.
		/// </summary>
		public override UpdateMailboxConfigurationCommand ToUpdateCommand(IMapper mapper)
		{
			UpdateMailboxConfigurationCommand command = base.ToUpdateCommand(mapper);
			command.OutgoingMailServerPassword = string.IsNullOrEmpty(OutgoingMailServerPassword) ? null : SecretCryptography.Encrypt(OutgoingMailServerPassword);
			command.IncomingMailServerPassword = string.IsNullOrEmpty(IncomingMailServerPassword) ? null : SecretCryptography.Encrypt(IncomingMailServerPassword);

			if (OutgoingMailServerNoAuthorization)
			{
				command.OutgoingMailServerUsername = "";
				command.OutgoingMailServerPassword = SecretCryptography.Encrypt("");
			}
			return command;
		}
	}
	#endregion classic, UsernamePassword

	/// <summary>
	/// Classic server that authenticates through Microsoft OAuth. It starts with the default
	/// mailbox OAuth settings, so the form has values before any are loaded.
	/// </summary>
	public class MicrosoftOAuthClassicMailboxConfigurationVM : ClassicMailboxConfigurationVM
	{
		public MicrosoftOAuthClassicMailboxConfigurationVM()
		{
			this.OAuthConfiguration = MailboxOAuthConfigurationVM.DefaultOAuthForMailbox();
		}

		public MailboxOAuthConfigurationVM OAuthConfiguration { get; set; }
		public string OAuthToken { get; set; }

		/// <summary>
		/// Required here, while the Graph subclass's username carries no such attribute.
		/// </summary>
		[Display(Name = "Username")]
		[Required]
		public string OutgoingMailServerUsername { get; set; }

		/// <summary>
		/// OAuth settings are stored as one serialized value on the command, and FromDto
		/// deserializes them back.
		/// </summary>
		public override CreateMailboxConfigurationCommand ToCreateCommand(IMapper mapper)
		{
			CreateMailboxConfigurationCommand command = base.ToCreateCommand(mapper);
			command.OAuthConfiguration = this.OAuthConfiguration.Serialize();
			return command;
		}

		public override UpdateMailboxConfigurationCommand ToUpdateCommand(IMapper mapper)
		{
			UpdateMailboxConfigurationCommand command = base.ToUpdateCommand(mapper);
			command.OAuthConfiguration = this.OAuthConfiguration.Serialize();
			return command;
		}
	}

	// Microsoft Graph
	public class MicrosoftGraphMailboxConfigurationVM : MailboxConfigurationVM
	{
		/// <summary>
		/// Derives from the base directly, so it has no server, port, protocol or security fields
		/// and none of the classic validation. The constructor loads the Graph OAuth defaults.
		/// </summary>
		public MicrosoftGraphMailboxConfigurationVM()
		{
			this.OAuthConfiguration = MailboxOAuthConfigurationVM.DefaultOAuthForMicrosoftGraph();
		}

		public MailboxOAuthConfigurationVM OAuthConfiguration { get; set; }
		public string OAuthToken { get; set; }
		[Display(Name = "Username")]
		public string OutgoingMailServerUsername { get; set; }

		/// <summary>
		/// Same serialization as the OAuth classic subclass, applied to both create and update
		/// commands.
		/// </summary>
		public override CreateMailboxConfigurationCommand ToCreateCommand(IMapper mapper)
		{
			CreateMailboxConfigurationCommand command = base.ToCreateCommand(mapper);
			command.OAuthConfiguration = this.OAuthConfiguration.Serialize();
			return command;
		}

		public override UpdateMailboxConfigurationCommand ToUpdateCommand(IMapper mapper)
		{
			UpdateMailboxConfigurationCommand command = base.ToUpdateCommand(mapper);
			command.OAuthConfiguration = this.OAuthConfiguration.Serialize();
			return command;
		}
	}
}
