/*
 * Converts the authentication settings between the stored string dictionary and typed flags,
 * optional credential ids and an enum. Each switch is stored as "1" or "0": FromValues treats only
 * the exact string "1" as on, and GetValues writes the same two strings back, so a round trip
 * keeps the values. Each sign-in kind pairs an on/off flag with an optional Guid, and the two are
 * read and written independently of each other. GetValues yields one entry per property, always in
 * the same order.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
namespace Pelbefen.Web.DTO.Settings.Configuration;
public class AuthenticationConfigurationDto : ConfigurationModelDto {
	public static AuthenticationConfigurationDto FromValues(Dictionary<string, string> values) {
		// Any value other than "1", including "true" or a missing key, reads as false. A
		// credential id that is missing or is not a valid Guid becomes null instead of failing.
		// AutomaticAuthentication falls back to "0" only when its key is absent, so a stored empty
		// or non-integer string makes int.Parse throw. An integer is cast to the enum as it
		// stands, since an enum cast does not check for defined members.
		var dto = new AuthenticationConfigurationDto {
			GoogleAccountAuthorization = values.GetValueOrDefault(ConfigurationKey.GoogleAccountAuthorization) == "1",
			GoogleAccountAuthorizationCredentialId = Guid.TryParse(values.GetValueOrDefault(ConfigurationKey.GoogleAccountAuthorizationCredentialId), out var googleAccountAuthorizationCredentialId) ? googleAccountAuthorizationCredentialId : null,
			MicrosoftAccountAuthorization = values.GetValueOrDefault(ConfigurationKey.MicrosoftAccountAuthorization) == "1",
			MicrosoftAccountAuthorizationCredentialId = Guid.TryParse(values.GetValueOrDefault(ConfigurationKey.MicrosoftAccountAuthorizationCredentialId), out var microsoftAccountAuthorizationCredentialId) ? microsoftAccountAuthorizationCredentialId : null,
			SamlAccountAuthorization = values.GetValueOrDefault(ConfigurationKey.SamlAccountAuthorization) == "1",
			SamlAccountAuthorizationCredentialId = Guid.TryParse(values.GetValueOrDefault(ConfigurationKey.SamlAccountAuthorizationCredentialId), out var samlAccountAuthorizationCredentialId) ? samlAccountAuthorizationCredentialId : null,
			OpenIdConnectAccountAuthorization = values.GetValueOrDefault(ConfigurationKey.OpenIdConnectAccountAuthorization) == "1",
			OpenIdConnectAccountAuthorizationCredentialId = Guid.TryParse(values.GetValueOrDefault(ConfigurationKey.OpenIdConnectAccountAuthorizationCredentialId), out var openIdConnectAccountAuthorizationCredentialId) ? openIdConnectAccountAuthorizationCredentialId : null,
			DomainAccountsSSO = values.GetValueOrDefault(ConfigurationKey.DomainAccountsSSOOn) == "1",
			AutomaticDomainAccountAuthentication = values.GetValueOrDefault(ConfigurationKey.AutomaticDomainAccountAuthentication) == "1",
			AutomaticDomainAccountAuthenticationWithAgent = values.GetValueOrDefault(ConfigurationKey.AutomaticDomainAccountAuthenticationWithAgent) == "1",
			Enable2FactorAuthenticationUsers = values.GetValueOrDefault(ConfigurationKey.Enable2FactorAuthenticationUsers) == "1",
			IsResetPasswordOn = values.GetValueOrDefault(ConfigurationKey.IsResetPasswordOn) == "1",
			AutomaticAuthentication = (AutomaticAuthenticationType)int.Parse(values.GetValueOrDefault(ConfigurationKey.AutomaticAuthentication, "0")),
		};
		return dto;
	}

	public override IEnumerable<ConfigurationDto> GetValues() {
		// Flags are written as "1" or "0" to match the exact comparison in FromValues.
		yield return new ConfigurationDto {
			Key = ConfigurationKey.GoogleAccountAuthorization,
			Value = GoogleAccountAuthorization ? "1" : "0"
		};
		// A null credential id yields a null Value, not an empty string; FromValues reads either
		// one back as null.
		yield return new ConfigurationDto {
			Key = ConfigurationKey.GoogleAccountAuthorizationCredentialId,
			Value = GoogleAccountAuthorizationCredentialId?.ToString()
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.MicrosoftAccountAuthorization,
			Value = MicrosoftAccountAuthorization ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.MicrosoftAccountAuthorizationCredentialId,
			Value = MicrosoftAccountAuthorizationCredentialId?.ToString()
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.SamlAccountAuthorization,
			Value = SamlAccountAuthorization ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.SamlAccountAuthorizationCredentialId,
			Value = SamlAccountAuthorizationCredentialId?.ToString()
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.OpenIdConnectAccountAuthorization,
			Value = OpenIdConnectAccountAuthorization ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.OpenIdConnectAccountAuthorizationCredentialId,
			Value = OpenIdConnectAccountAuthorizationCredentialId?.ToString()
		};
		// The DomainAccountsSSO property is stored under the DomainAccountsSSOOn key, so the
		// property name and the key name differ here.
		yield return new ConfigurationDto {
			Key = ConfigurationKey.DomainAccountsSSOOn,
			Value = DomainAccountsSSO ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AutomaticDomainAccountAuthentication,
			Value = AutomaticDomainAccountAuthentication ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AutomaticDomainAccountAuthenticationWithAgent,
			Value = AutomaticDomainAccountAuthenticationWithAgent ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.Enable2FactorAuthenticationUsers,
			Value = Enable2FactorAuthenticationUsers ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = ConfigurationKey.IsResetPasswordOn,
			Value = IsResetPasswordOn ? "1" : "0"
		};
		// The enum is written as its integer value, which is the form int.Parse expects when the
		// value is read back.
		yield return new ConfigurationDto {
			Key = ConfigurationKey.AutomaticAuthentication,
			Value = ((int)AutomaticAuthentication).ToString()
		};
	}

	public bool GoogleAccountAuthorization { get; set; }

	/// <summary>
	/// Read and written independently of GoogleAccountAuthorization, so an id can stay set while
	/// that flag is "0".
	/// </summary>
	public Guid? GoogleAccountAuthorizationCredentialId { get; set; }

	public bool MicrosoftAccountAuthorization { get; set; }

	public Guid? MicrosoftAccountAuthorizationCredentialId { get; set; }

	public bool SamlAccountAuthorization { get; set; }

	public Guid? SamlAccountAuthorizationCredentialId { get; set; }

	public bool OpenIdConnectAccountAuthorization { get; set; }

	public Guid? OpenIdConnectAccountAuthorizationCredentialId { get; set; }

	public bool DomainAccountsSSO { get; set; }

	public bool AutomaticDomainAccountAuthentication { get; set; }

	public bool AutomaticDomainAccountAuthenticationWithAgent { get; set; }

	public bool Enable2FactorAuthenticationUsers { get; set; }

	public bool IsResetPasswordOn { get; set; }

	public AutomaticAuthenticationType AutomaticAuthentication { get; set; }
}
