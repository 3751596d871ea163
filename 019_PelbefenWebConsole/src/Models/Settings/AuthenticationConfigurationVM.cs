using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents authentication configurations including federated account support,
/// domain authentication, and two-factor authentication preferences.
/// </summary>
public class AuthenticationConfigurationVM
{
    /// <summary>
    /// Indicates whether Google account authorization is enabled.
    /// </summary>
    [Display(Name = "GoogleAccountAuthorization")]
    public bool GoogleAccountAuthorization { get; set; }

    /// <summary>
    /// The identifier of the credentials used for Google account authorization.
    /// </summary>
    [Display(Name = "GoogleAccountAuthorizationCredentialId")]
    public Guid? GoogleAccountAuthorizationCredentialId { get; set; }

    /// <summary>
    /// Indicates whether Microsoft account authorization is enabled.
    /// </summary>
    [Display(Name = "MicrosoftAccountAuthorization")]
    public bool MicrosoftAccountAuthorization { get; set; }

    /// <summary>
    /// The identifier of the credentials used for Microsoft account authorization.
    /// </summary>
    [Display(Name = "MicrosoftAccountAuthorizationCredentialId")]
    public Guid? MicrosoftAccountAuthorizationCredentialId { get; set; }
    /// <summary>
    /// Indicates whether SAML account authorization is enabled.
    /// </summary>
    [Display(Name = "SamlAccountAuthorization")]
    public bool SamlAccountAuthorization { get; set; }


    /// <summary>
    /// The identifier of the credentials used for SAML account authorization.
    /// </summary>
    [Display(Name = "SamlAccountAuthorizationCredentialId")]
    public Guid? SamlAccountAuthorizationCredentialId { get; set; }

    /// <summary>
    /// Indicates whether openid connect account authorization is enabled.
    /// </summary>
    [Display(Name = "OpenIdConnectAccountAuthorization")]
    public bool OpenIdConnectAccountAuthorization { get; set; }

    /// <summary>
    /// The identifier of the credentials used for openid connect account authorization.
    /// </summary>
    [Display(Name = "OpenIdConnectAccountAuthorizationCredentialId")]
    public Guid? OpenIdConnectAccountAuthorizationCredentialId { get; set; }

    /// <summary>
    /// Indicates whether domain accounts have single sign-on enabled.
    /// </summary>
    [Display(Name = "DomainAccountsSSO")]
    public bool DomainAccountsSSO { get; set; }

    /// <summary>
    /// Indicates whether automatic domain account authentication is enabled.
    /// </summary>
    [Display(Name = "AutomaticDomainAccountAuthentication")]
    public bool AutomaticDomainAccountAuthentication { get; set; }

    /// <summary>
    /// Indicates whether automatic domain account authentication with agent is enabled.
    /// </summary>
    [Display(Name = "AutomaticDomainAccountAuthenticationWithAgent")]
    public bool AutomaticDomainAccountAuthenticationWithAgent { get; set; }

    /// <summary>
    /// Indicates whether two-factor authentication is enabled for users.
    /// </summary>
    [Display(Name = "Enable2FactorAuthenticationUsers")]
    public bool Enable2FactorAuthenticationUsers { get; set; }

    /// <summary>
    /// Indicates whether password reset functionality is enabled.
    /// </summary>
    [Display(Name = "IsResetPasswordOn")]
    public bool IsResetPasswordOn { get; set; }

    /// <summary>
    /// Binds from the integer value of the selected item in AvailableAutomaticAuthenticationTypes.
    /// </summary>
    [Display(Name = "AutomaticAuthentication")]
    public AutomaticAuthenticationType AutomaticAuthentication { get; set; }

    /// <summary>
    /// Stays null until InitializeSelectLists is called, so the view needs that call before
    /// rendering the dropdown.
    /// </summary>
    public SelectList? AvailableAutomaticAuthenticationTypes { get; private set; }

    /// <summary>
    /// Initializes select list properties with the specified localizer.
    /// </summary>
    /// <param name="localizer">The string localizer used to localize retrieve enums and theirs values.</param>
    public void InitializeSelectLists(IStringLocalizer localizer)
    {
        // The option value is the enum's integer, so the posted value binds back to
        // AutomaticAuthentication by number, and the label is the localized text looked up by the
        // enum member name.
        AvailableAutomaticAuthenticationTypes = new SelectList(
            Enum.GetValues<AutomaticAuthenticationType>().Select(v => new SelectListItem
            {
                Value = ((int)v).ToString(),
                Text = localizer[v.ToString()].Value
            }).ToList(), "Value", "Text");
    }
}
