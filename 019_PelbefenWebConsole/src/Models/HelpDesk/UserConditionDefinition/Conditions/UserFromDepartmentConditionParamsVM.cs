using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Common;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    /// <summary>
    /// Parameters for matching users by department name.
    /// </summary>
    public class UserFromDepartmentConditionParamsVM : BaseConditionParamsVM, IErrorModelApplicable
    {
        [Display(Name = "Departments")]
        [Required]
        public List<string> Departments { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromDepartment;
        public UserFromDepartmentConditionParamsVM()
        {
            // A new condition starts with an empty list so the view can bind to it.
            Departments = new();
        }
        public UserFromDepartmentConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // A list missing from the stored JSON leaves Departments null here, unlike a new
            // instance.
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromDepartmentConditionParamsVM>(condition.RightOperandValue);
            Departments = rightOperandValue.Departments;
        }

        /// <summary>
        /// The form posts its boxes even when blank (a blank box binds as null), so Required alone
        /// never refuses the list: at least one value that is not blank is needed.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            if (Departments?.Any(x => !string.IsNullOrWhiteSpace(x)) != true)
                modelState.AddModelError(nameof(Departments), localizer["This field is required!"].Value);
        }
    }
}
