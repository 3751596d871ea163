/*
 * Holds the address, login, password and result field for the rule action that calls a remote
 * service, plus its retry and timeout policy. Every value, the password included, is written into
 * the action's JSON by the base serializer, and FromJson restores this concrete class.
 */
using Newtonsoft.Json;

using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    /// <summary>
    /// Parameters for action type BrivolorRun. These are the address, credentials and result field for a
    /// remote Brivolor run, plus retry settings.
    /// </summary>
    public class BrivolorRunParamsVM : BaseRuleActionParamsVM
    {
        public override int ActionType { get { return (int)Pelbefen.Shared.RuleActionTypeEnum.BrivolorRun; } }
        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<BrivolorRunParamsVM>(value);
        }

        [Display(Name = "Brivolor address")]
        [Required]
        public string BaseAddress { get; set; }

        [Display(Name = "User login")]
        [Required]
        public string UserLogin { get; set; }

        [Display(Name = "Password")]
        [Required]
        public string Password { get; set; }

        [Display(Name = "Result")]
        [Required]
        public string Result { get; set; }

        /// <summary>
        /// The retry fields below carry no range checks, so zero or negative values pass validation
        /// unchanged.
        /// </summary>
        [Display(Name = "Retry on error")]
        public bool RetryOnError { get; set; }

        [Display(Name = "Retry interval seconds")]
        public int RetryIntervalSeconds { get; set; }

        [Display(Name = "Max retry count")]
        public int MaxRetryCount { get; set; }

        /// <summary>
        /// Has no initializer, so it is null on a new object and after loading JSON that lacks it.
        /// </summary>
        [Display(Name = "Retry for statuses")]
        public List<int> RetryForStatuses { get; set; }

        /// <summary>
        /// Stays 100 when JSON lacks this field, because the initializer runs before Newtonsoft
        /// applies the stored values.
        /// </summary>
        [Display(Name = "Request timeout seconds")]
        public int RequestTimeoutSeconds { get; set; } = 100;
    }
}
