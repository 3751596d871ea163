/*
 * Loads one named settings section and returns it as a typed DTO. The lower-cased section name
 * picks a DTO class, and an empty instance of it only supplies the list of keys that section
 * covers. Those keys are read from the configuration store into a key-to-value dictionary, and
 * that section's FromValues builds the returned DTO. An unknown name returns NotFound before any
 * read. The localization and attachment sections return fixed defaults when no stored key starts
 * with their prefix.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetConfigurationsListQueryHandler : IRequestHandler<GetConfigurationsListQuery, ICommandResult>
{
	private readonly DAOContext context;

	public GetConfigurationsListQueryHandler(DAOContext context)
	{
		this.context = context;
	}

	public async Task<ICommandResult> Handle(GetConfigurationsListQuery request, CancellationToken cancellationToken)
	{
		ConfigurationModelDto dto;
		// Matching ignores case: "Security" and "SECURITY" both become "security" and select
		// SecurityConfigurationDto.
		switch (request.Section.ToLower())
		{
			case "general":
				dto = new GeneralConfigurationDto();
				break;
			case "remoteconnection":
				dto = new RemoteConnectionConfigurationDto();
				break;
			case "organization":
				dto = new OrganizationConfigurationDto();
				break;
			case "anonymousportal":
				dto = new AnonymousPortalConfigurationDto();
				break;
			case "license":
				dto = new LicenseConfigurationDto();
				break;
			case "redmine":
				dto = new RedmineConfigurationDto();
				break;
			case "jira":
				dto = new JiraConfigurationDto();
				break;
			case "mesh_commander":
				dto = new MeshCommanderConfigurationDto();
				break;
			case "chat_gpt":
				dto = new ChatGPTConfigurationDto();
				break;
			case "localization":
				dto = new LocalizationConfigurationDto();
				break;
			case "attachment":
				dto = new AttachmentConfigurationDto();
				break;
			case "assets_general":
				dto = new AssetsGeneralConfigurationDto();
				break;
			case "styles":
				dto = new StylesConfigurationDto();
				break;
			case "security":
				dto = new SecurityConfigurationDto();
				break;
			case "user_login_password_policy":
				dto = new UserLoginPasswordPolicyConfigurationDto();
				break;
			case "agent_desktop_general":
				dto = new AgentDesktopGeneralConfigurationDto();
				break;
			case "authentication":
				dto = new AuthenticationConfigurationDto();
				break;

			default:
				// Any name not listed here returns NotFound without touching the database.
				return new CommandResult(Utilities.ResultStatus.NotFound, "Section not found");
		}

		// The DTO created above is used only here, to derive which configuration keys its section
		// covers.
		var keys = dto.GetValues().Select(x => x.Key).ToList();

		// Rows become a key-to-value dictionary. If GetByKeys or its Data is null, data is null
		// and the branches below receive null. ToDictionary throws if two returned rows share a
		// key.
		var data = (await context.Configuration.GetByKeys(keys))?.Data?.ToDictionary(k => k.Key, v => v.Value);
		// Each branch below repeats the switch's name match and calls that section's FromValues on
		// the shared dictionary; the first matching branch returns.
		if (request.Section.ToLower() == "general")
		{
			// For example, section "general" passes the dictionary built from the general keys to
			// GeneralConfigurationDto.FromValues and returns that DTO as a one-element Data array
			// with status OK.
			var general = GeneralConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { general },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}

		if (request.Section.ToLower() == "remoteconnection")
		{
			var remoteconnection = RemoteConnectionConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { remoteconnection },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}

		if (request.Section.ToLower() == "organization")
		{
			var organization = OrganizationConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { organization },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "anonymousportal")
		{
			var anonymousPortal = AnonymousPortalConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { anonymousPortal },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "license")
		{
			var license = LicenseConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { license },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "redmine")
		{
			var redmine = RedmineConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { redmine },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "jira")
		{
			var jira = JiraConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { jira },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "mesh_commander")
		{
			var mesh = MeshCommanderConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { mesh },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}

		if (request.Section.ToLower() == "chat_gpt")
		{
			var chatGPT = ChatGPTConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { chatGPT },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "localization")
		{
			LocalizationConfigurationDto localization = null;
			// When no stored key begins with the localization prefix, a fixed default is returned
			// instead of parsing: EN_US as the app default language, with an available-language
			// list built from EN_US.
			if (!data.Any(x => x.Key.StartsWith(ConfigurationKey.Localization)))
			{
				localization = new LocalizationConfigurationDto
				{
					AppDefaultLanguage = LanguageCode.EN_US,
					UserAvalaibleLanguages = new List<LanguageCode>
					{
						LanguageCode.EN_US,
						LanguageCode.EN_US
					}
				};
			}
			else
			{
				localization = LocalizationConfigurationDto.FromValues(data);
			}
			return new CommandResult
			{
				Data = new[] { localization },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "attachment")
		{
			AttachmentConfigurationDto attachment = null;
			// Both a null dictionary and one with no key starting with the attachment prefix lead
			// to the fixed defaults below; otherwise FromValues parses the stored values.
			if (data == null || !data.Any(x => x.Key.StartsWith(ConfigurationKey.Attachment)))
			{
				// Defaults are a count limit of 10, size limits of 30 and 100, and the value "*"
				// for both the allowed content types and the allowed extensions.
				attachment = new AttachmentConfigurationDto
				{
					IssueMaxAttachmentCount = 10,
					IssueMaxAttachmentSize = 30,
					IssueMaxAttachmentsSize = 100,
					AllowedFileContentTypes = "*",
					AllowedFileExtensions = "*"
				};
			}
			else
			{
				// Stored attachment settings exist, so the DTO is built from them rather than from
				// the defaults.
				attachment = AttachmentConfigurationDto.FromValues(data);
			}
			return new CommandResult
			{
				Data = new[] { attachment },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "assets_general")
		{
			var attachment = AssetsGeneralConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { attachment },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "styles")
		{
			var styles = StylesConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { styles },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "security")
		{
			var security = SecurityConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { security },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "user_login_password_policy")
		{
			var policy = UserLoginPasswordPolicyConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { policy },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "agent_desktop_general")
		{
			var general = AgentDesktopGeneralConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { general },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
		if (request.Section.ToLower() == "authentication")
		{
			var authentication = AuthenticationConfigurationDto.FromValues(data);
			return new CommandResult
			{
				Data = new[] { authentication },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}

		// Returns the same NotFound result as the switch default if no branch above has returned.
		return new CommandResult(Utilities.ResultStatus.NotFound, "Section not found");

	}
}
