/*
 * Defines the settings of a rule action that sends an HTTP request for an issue, with helper types
 * for headers and for two login schemes. The main class is stored as JSON. Translate builds the
 * placeholder choices for the editor, which are not stored. ApplyModelErrors adds required-field
 * errors only for the fields of the chosen AuthorizationType, so unused schemes may stay empty.
 * GetHTTPMethods and GetAuthTypes turn the two enums into select lists whose values are the
 * integers held by HttpRequestMethod and AuthorizationType.
 */
using Humanizer;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.NotificationTemplate;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    /// <summary>
    /// One request header as a key and value pair. Both parts may be null.
    /// </summary>
    public class HeaderValue
    {
        [Display(Name = "Key")]
        public string? Key { get; set; }
        [Display(Name = "Value")]
        public string? Value { get; set; }
    }

    /// <summary>
    /// Credentials used when AuthorizationType is Webcon. ApplyModelErrors requires all four fields
    /// in that case.
    /// </summary>
    public class WebconAuthenticationParams
    {
        public string? ClientSecret { get; set; }
        public string? ClientId { get; set; }
        public string? AuthenticationUrl { get; set; }
        public string? Scope { get; set; }
    }

    /// <summary>
    /// Credentials used when AuthorizationType is Pelbefen. The password can only be written, and
    /// is kept only in encrypted form.
    /// </summary>
    public class PelbefenAuthenticationParams
    {
        public string? Username { get; set; }
        /// <summary>
        /// Left out of model validation because the getter always returns null. The validator
        /// checks EncryptedPassword instead.
        /// </summary>
        [ValidateNever]
        public string? Password
        {
            get => null;
            set
            {
                // A null or empty value leaves EncryptedPassword as it is, so a blank input does
                // not erase a password set before.
                if (!string.IsNullOrEmpty(value))
                {
                    this.EncryptedPassword = SecretCryptography.Encrypt(value);
                }
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        public string EncryptedPassword { get; set; } = string.Empty;
        public string? InstanceUrl { get; set; }
        public Guid? DralaDexId { get; set; }
    }

    public class IssueHttpRequestParamsVM : BaseRuleActionParamsVM, IErrorModelApplicable
    {
        public override int ActionType => (int)RuleActionTypeEnum.TicketHttpRequest;

        [MaxLength(1024, ErrorMessage = "Request url shouldn't have more than 1024 characters!")]
        [Required(ErrorMessage = "Request url is required!")]
        public string RequestUrl { get; set; }

        [Display(Name = "Request contents")]
        public string? Contents { get; set; }
        /// <summary>
        /// Holds the integer value of an HttpMethodType member, as GetHTTPMethods produces.
        /// </summary>
        public int HttpRequestMethod { get; set; }
        [Display(Name = "Request headers")]
        public List<HeaderValue>? Headers { get; set; }
        [Display(Name = "Authorization Type")]
        public int AuthorizationType { get; set; }
        /// <summary>
        /// These three fields are checked only when Bearer or Basic is chosen.
        /// </summary>
        public string? BearerToken { get; set; }
        public string? BasicAuthUsername { get; set; }
        public string? BasicAuthPassword { get; set; }
        [Display(Name = "Disable SSL")]
        public bool DisableSSL { get; set; }
        public WebconAuthenticationParams? WebconAuthenticationParams { get; set; }
        public PelbefenAuthenticationParams? PelbefenAuthenticationParams { get; set; }

        /// <summary>
        /// Not stored in the JSON. Translate rebuilds it each time.
        /// </summary>
        [JsonIgnore]
        public PlaceholderFieldsVM? PlaceHolderFields { get; set; }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            var instance = JsonConvert.DeserializeObject<IssueHttpRequestParamsVM>(value);
            return instance;
        }

        /// <summary>
        /// Headers starts as an empty list so a new action has no null list. JSON can still set it
        /// to null.
        /// </summary>
        public IssueHttpRequestParamsVM()
        {
            this.Headers = new List<HeaderValue>();
        }

        public override void Translate(IStringLocalizer localizer, ApiContext apiContext)
        {
            // A fresh object is made on each call, so calling Translate again does not add the
            // attachments item twice.
            PlaceHolderFields = new PlaceholderFieldsVM();

            PlaceHolderFields.InitializeAsync(localizer, apiContext, MHModule.HelpDesk);
            // Adds one more choice beyond those loaded by InitializeAsync: all issue attachments
            // as JSON.
            PlaceHolderFields.Items.Add(new SelectListItem() { Text = localizer["IssueAttachments.All.Json"].Value, Value = "{IssueAttachments.All.Json}" });
        }

        /// <summary>
        /// One localized "required" message is used for every field that is missing.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            string validationErrorMessage = localizer["This field is required!"].Value;

            switch ((HttpRequestAuthType)AuthorizationType)
            {
                case HttpRequestAuthType.Pelbefen:
                    ValidatePelbefenAuthentication(modelState, validationErrorMessage);
                    break;
                case HttpRequestAuthType.Basic:
                    ValidateBasicAuthentication(modelState, validationErrorMessage);
                    break;
                case HttpRequestAuthType.Bearer:
                    ValidateBearerAuthentication(modelState, validationErrorMessage);
                    break;
                case HttpRequestAuthType.Webcon:
                    ValidateWebconAuthentication(modelState, validationErrorMessage);
                    break;
                // Any other value adds no errors. This includes integers outside the enum, because
                // the cast is not checked.
                default:
                    return;
            };
        }

        private void ValidatePelbefenAuthentication(ModelStateDictionary modelState, string validationErrorMessage)
        {
            // Keys use the nested path such as "PelbefenAuthenticationParams.Username" so that
            // errors bind to the matching form inputs. A null params object makes every field
            // count as missing.
            ParameterValidationExtension.ValidateParameter(nameof(this.PelbefenAuthenticationParams) + "." + nameof(this.PelbefenAuthenticationParams.DralaDexId), PelbefenAuthenticationParams?.DralaDexId, modelState, validationErrorMessage);
            ParameterValidationExtension.ValidateParameter(nameof(this.PelbefenAuthenticationParams) + "." + nameof(this.PelbefenAuthenticationParams.Username), PelbefenAuthenticationParams?.Username, modelState, validationErrorMessage);
            // The password is checked through EncryptedPassword, because the Password getter
            // always returns null.
            ParameterValidationExtension.ValidateParameter(nameof(this.PelbefenAuthenticationParams) + "." + nameof(this.PelbefenAuthenticationParams.EncryptedPassword), PelbefenAuthenticationParams?.EncryptedPassword, modelState, validationErrorMessage);
            ParameterValidationExtension.ValidateParameter(nameof(this.PelbefenAuthenticationParams) + "." + nameof(this.PelbefenAuthenticationParams.InstanceUrl), PelbefenAuthenticationParams?.InstanceUrl, modelState, validationErrorMessage);
        }

        private void ValidateBasicAuthentication(ModelStateDictionary modelState, string validationErrorMessage)
        {
            // Plain property names are used as keys because these fields sit directly on this
            // class.
            ParameterValidationExtension.ValidateParameter(nameof(this.BasicAuthUsername), this.BasicAuthUsername, modelState, validationErrorMessage);
            ParameterValidationExtension.ValidateParameter(nameof(this.BasicAuthPassword), this.BasicAuthPassword, modelState, validationErrorMessage);
        }

        private void ValidateBearerAuthentication(ModelStateDictionary modelState, string validationErrorMessage)
        {
            ParameterValidationExtension.ValidateParameter(nameof(this.BearerToken), this.BearerToken, modelState, validationErrorMessage);
        }

        private void ValidateWebconAuthentication(ModelStateDictionary modelState, string validationErrorMessage)
        {
            // Uses the same nested "Parent.Child" keys as the Pelbefen check. A null params object
            // makes all four fields count as missing.
            ParameterValidationExtension.ValidateParameter(nameof(this.WebconAuthenticationParams) + "." + nameof(this.WebconAuthenticationParams.ClientSecret), this.WebconAuthenticationParams?.ClientSecret, modelState, validationErrorMessage);
            ParameterValidationExtension.ValidateParameter(nameof(this.WebconAuthenticationParams) + "." + nameof(this.WebconAuthenticationParams.ClientId), this.WebconAuthenticationParams?.ClientId, modelState, validationErrorMessage);
            ParameterValidationExtension.ValidateParameter(nameof(this.WebconAuthenticationParams) + "." + nameof(this.WebconAuthenticationParams.AuthenticationUrl), this.WebconAuthenticationParams?.AuthenticationUrl, modelState, validationErrorMessage);
            ParameterValidationExtension.ValidateParameter(nameof(this.WebconAuthenticationParams) + "." + nameof(this.WebconAuthenticationParams.Scope), this.WebconAuthenticationParams?.Scope, modelState, validationErrorMessage);
        }

        /// <summary>
        /// Builds one item per HttpMethodType member, in the order Enum.GetValues returns them. The
        /// text is the raw member name and the value is its integer as a string.
        /// </summary>
        public IEnumerable<SelectListItem> GetHTTPMethods()
        {
            return Enum.GetValues(typeof(HttpMethodType)).Cast<HttpMethodType>().Select(e =>
            {
                return new SelectListItem
                {
                    Text = e.ToString(),
                    Value = Convert.ToInt32(e).ToString(),
                };
            }).ToList();
        }

        /// <summary>
        /// Same as GetHTTPMethods, but the text is passed through Humanize with title casing. The
        /// shown members Pelbefen, Basic, Bearer and Webcon keep their form.
        /// </summary>
        public IEnumerable<SelectListItem> GetAuthTypes()
        {
            return Enum.GetValues(typeof(HttpRequestAuthType)).Cast<HttpRequestAuthType>().Select(e =>
            {
                return new SelectListItem
                {
                    Text = e.ToString().Humanize(LetterCasing.Title),
                    Value = Convert.ToInt32(e).ToString(),
                };
            }).ToList();
        }
    }
}
