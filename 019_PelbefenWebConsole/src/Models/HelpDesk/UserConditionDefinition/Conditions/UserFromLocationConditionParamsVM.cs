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
    /// Parameters for matching users by location name.
    /// </summary>
    public class UserFromLocationConditionParamsVM : BaseConditionParamsVM, IErrorModelApplicable
    {
        [Display(Name = "Locations")]
        [Required]
        public List<string> Locations { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromLocation;
        public UserFromLocationConditionParamsVM()
        {
            // A new condition starts with an empty list so the view can bind to it.
            Locations = new();
        }
        public UserFromLocationConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            // A list missing from the stored JSON leaves Locations null here, unlike a new
            // instance.
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromLocationConditionParamsVM>(condition.RightOperandValue);
            Locations = rightOperandValue.Locations;
        }

        /// <summary>
        /// The form posts its boxes even when blank (a blank box binds as null), so Required alone
        /// never refuses the list: at least one value that is not blank is needed.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            if (Locations?.Any(x => !string.IsNullOrWhiteSpace(x)) != true)
                modelState.AddModelError(nameof(Locations), localizer["This field is required!"].Value);
        }
    }
}
