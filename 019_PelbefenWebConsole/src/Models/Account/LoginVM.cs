/*
 * Holds sign-in form state and the results of external sign-ins. LoginVM requires a user name
 * through attributes, and through Validate it requires either a plain password or a precomputed
 * hash. Its boolean flags carry which external providers are enabled and the outcome of earlier
 * steps. OAuthLoginResultVM stores a provider token as Newtonsoft JSON in Token, or, via
 * FromAuthorizationCode, a bare authorization code marked successful.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Account
{
    public class LoginVM : IValidatableObject
    {
        public Guid? DralaDexId { get; set; }

        public string DralaDexName { get; set; }

        public int? AgentId { get; set; }
        public Guid? PelbefenAgentId { get; set; }
        public string PelbefenAgentToken { get; set; }
        public string PelbefenAgentUser { get; set; }
        [Required(ErrorMessage = "User name is required.")]
        public string UserName { get; set; }

        [DataType(DataType.Password)]
        public string Password { get; set; }

        /// <summary>
        /// Satisfies the password requirement in place of a plain Password; see Validate.
        /// </summary>
        public string PasswordHash { get; set; }
        public bool Enable2FA { get; set; }

        public string Code2FA { get; set; }

        [Display(Name = "Remember me?")]
        public bool RememberMe { get; set; }

        public bool LoginFailed { get; set; }

        public string ReturnUrl { get; set; }

        public bool JustLoggedOut { get; set; }

        public bool GoogleAuthorizationEnabled { get; set; }

        public bool MicrosoftAuthorizationEnabled { get; set; }

        public bool SamlAuthorizationEnabled { get; set; }

        public bool OpenIdConnectAuthorizationEnabled { get; set; }

        public bool PasswordChanged { get; set; }

        public string SamlResponse { get; set; }

        public string AuthorizationCode { get; set; }

        public string AnonymousUserPortalButtonText { get; set; }
        public string MyAnonymousIssuesButtonText { get; set; }
        public string CreateAnonymousIssueButtonText { get; set; }

        /// <summary>
        /// Both fields count as blank when null, empty or whitespace. For example, Password " "
        /// with PasswordHash null yields one localized error bound to the Password field. If either
        /// field has visible text, nothing is yielded.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (string.IsNullOrWhiteSpace(Password) && string.IsNullOrWhiteSpace(PasswordHash))
            {
                // Resolved from the validation context's service provider; GetRequiredService
                // throws if IStringLocalizer<LoginVM> is not registered.
                var localizer = validationContext.GetRequiredService<IStringLocalizer<LoginVM>>();
                yield return new ValidationResult(localizer[$"Password is required."].Value, new[] { nameof(Password) });
            }

            yield break;
        }
    }

    public class OAuthLoginResultVM
    {
        public OAuthLoginResultVM()
        {
        }

        /// <summary>
        /// Both token constructors keep the provider's token object as a JSON string and leave
        /// IsSuccessful at its default of false.
        /// </summary>
        public OAuthLoginResultVM(ExternalCommunication.OAuth.Responses.MicrosoftAccessToken token)
        {
            Token = Newtonsoft.Json.JsonConvert.SerializeObject(token);
        }

        public OAuthLoginResultVM(Google.Apis.Auth.OAuth2.Responses.TokenResponse token)
        {
            Token = Newtonsoft.Json.JsonConvert.SerializeObject(token);
        }

        /// <summary>
        /// Only Code and IsSuccessful are set; Token, User and ErrorMsg stay null.
        /// </summary>
        public static OAuthLoginResultVM FromAuthorizationCode(string authorizationCode)
        {
            return new OAuthLoginResultVM
            {
                Code = authorizationCode,
                IsSuccessful = true
            };
        }

        public string ErrorMsg { get; set; }
        public string Code { get; set; }

        public bool IsSuccessful { get; set; }

        public string Token { get; set; }

        public string User { get; set; }
    }
}
