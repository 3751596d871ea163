using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    /// <summary>
    /// Parameters for matching users by job title.
    /// </summary>
    public class UserHasJobTitleConditionParamsVM : BaseConditionParamsVM, IErrorModelApplicable
    {
        [Display(Name = "Job titles")]
        [Required]
        public List<string> JobTitles { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserHasJobTitle;
        public UserHasJobTitleConditionParamsVM()
        {
            // A new condition starts with an empty list so the view can bind to it.
            JobTitles = new();
        }
        public UserHasJobTitleConditionParamsVM(UserConditionDefinitionDto condition) 
            : base(condition)
        {
            // Stored titles are joined into one entry for editing: ["Dev","QA"] becomes
            // ["Dev;QA"], and a missing list gives [""].
            var rightOperandValue = JsonConvert.DeserializeObject<UserHasJobTitleConditionParamsVM>(condition.RightOperandValue);
            var jobTitles = rightOperandValue.JobTitles;
            JobTitles = new List<string>
            {
                string.Join(";", jobTitles ?? new List<string>())
            };
        }

        /// <summary>
        /// The form posts its boxes even when blank (a blank box binds as null), so Required alone
        /// never refuses the list: at least one value that is not blank is needed.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            if (JobTitles?.Any(x => !string.IsNullOrWhiteSpace(x)) != true)
                modelState.AddModelError(nameof(JobTitles), localizer["This field is required!"].Value);
        }
    }
}
