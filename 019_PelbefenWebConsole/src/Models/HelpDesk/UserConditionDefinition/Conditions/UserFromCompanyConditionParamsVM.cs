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
    /// Parameters for matching users by company name.
    /// </summary>
    public class UserFromCompanyConditionParamsVM : BaseConditionParamsVM, IErrorModelApplicable
    {
        [Display(Name = "Companies")]
        [Required]
        public List<string> Companies { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromCompany;
        public UserFromCompanyConditionParamsVM()
        {
            // A new condition starts with an empty list so the view can bind to it.
            Companies = new();
        }
        public UserFromCompanyConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // A list missing from the stored JSON leaves Companies null here, unlike a new
            // instance.
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromCompanyConditionParamsVM>(condition.RightOperandValue);
            Companies = rightOperandValue.Companies;
        }

        /// <summary>
        /// The form posts its boxes even when blank (a blank box binds as null), so Required alone
        /// never refuses the list: at least one value that is not blank is needed.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            if (Companies?.Any(x => !string.IsNullOrWhiteSpace(x)) != true)
                modelState.AddModelError(nameof(Companies), localizer["This field is required!"].Value);
        }
    }
}
