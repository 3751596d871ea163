/*
 * Parameters for fetching GitLab projects that keep access tokens only in encrypted form. The
 * plain token properties always read empty and encrypt anything assigned to them into their
 * Encrypted counterparts, and only those counterparts reach JSON. GetAuthTypes feeds the host-type
 * dropdown. ApplyModelErrors, run against the bound model state, clears errors on the plain fields
 * and requires the encrypted token that matches HostType.
 */
using Humanizer;
using Microsoft.AspNetCore.Mvc.ModelBinding.Validation;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class GitLabGetProjectsParamsVM : BaseRuleActionParamsVM, IErrorModelApplicable
    {
        public override int ActionType => 129;

        /// <summary>
        /// Carries the kept token (a hidden field); declared before the plain token, so it is bound
        /// first and a token typed in the plain box replaces it.
        /// </summary>
        public string? PersonalAccessTokenEncrypted { get; set; }
        /// <summary>
        /// Reading gives an empty string, so the secret is never echoed to the form or written out;
        /// any assignment, empty or not, overwrites PersonalAccessTokenEncrypted.
        /// </summary>
        [ValidateNever]
        [JsonIgnore]
        [Display(Name = "PersonalAccessToken")]
        public string? PersonalAccessToken { get => string.Empty; set => PersonalAccessTokenEncrypted = SecretCryptography.Encrypt(value); }

        [Display(Name = "GroupName")]
        public string? GroupName { get; set; }
        [Display(Name = "CustomUrl")] 
        public string? CustomUrl { get; set; }

        [Required(ErrorMessage = "Dictionary field is required!")]
        [Display(Name = "Dictionary")]
        public Guid? DictionaryDefinitionId { get; set; }



        public override GitLabGetProjectsParamsVM FromJson(string value)
        {
            PersonalAccessTokenEncrypted = string.Empty;
            BearerTokenEncrypted = string.Empty;
            return Newtonsoft.Json.JsonConvert.DeserializeObject<GitLabGetProjectsParamsVM>(value)!;
        }

        [Display(Name = "HostType")]
        public EGitLabHostType HostType { get; set; }

        public string? BearerTokenEncrypted { get; set; }
        /// <summary>
        /// Mirrors PersonalAccessToken but writes into BearerTokenEncrypted.
        /// </summary>
        [JsonIgnore]
        [Display(Name = "Bearer Token")]
        public string? BearerToken { get => string.Empty; set => BearerTokenEncrypted = SecretCryptography.Encrypt(value); }

        [Display(Name = "Disable SSL")]
        public bool DisableSSL { get; set; }

        
        /// <summary>
        /// Builds one item per EGitLabHostType value. The text is the enum name split into
        /// title-cased words, so PrivateInstance shows as "Private Instance". The value is the
        /// enum's number as a string, which binds back to HostType.
        /// </summary>
        public List<SelectListItem> GetAuthTypes()
        {
            return Enum
                .GetValues(typeof(EGitLabHostType))
                .Cast<EGitLabHostType>()
                .Select(e => new SelectListItem
                {
                    Text = e.ToString().Humanize(LetterCasing.Title),
                    Value = ((int)e).ToString()
                })
                .ToList();
        }

        public void ApplyModelErrors(Microsoft.AspNetCore.Mvc.ModelBinding.ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            var requiredError = localizer["This field is required!"].Value;

            // Dropping these entries keeps errors on the write-only plain fields from blocking the
            // form; the checks below look at the encrypted fields instead.
            modelState.Remove(nameof(PersonalAccessToken));
            modelState.Remove(nameof(BearerToken));

            // Each host type demands only its own token, and any other HostType value demands
            // neither.
            if (HostType == EGitLabHostType.PrivateInstance)
            {
                ParameterValidationExtension.ValidateParameter(nameof(PersonalAccessTokenEncrypted), PersonalAccessTokenEncrypted, modelState, requiredError);
            }

            if (HostType == EGitLabHostType.GitLabCom)
            {
                ParameterValidationExtension.ValidateParameter(nameof(BearerTokenEncrypted), BearerTokenEncrypted, modelState, requiredError);
            }
        }
    }
}
