/*
 * Form model for the user-from-organizational-structure condition, holding the selected structure
 * ids. It starts with an empty list, loads the ids from RightOperandValue JSON, and on post adds
 * its own model error when no id is selected.
 */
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
    public class UserFromOrganizationalStructureConditionParamsVM : BaseConditionParamsVM, IErrorModelApplicable
    {
        [Display(Name = "Organizational structures")]
        [Required]
        public List<Guid> OrganizationalStructureIds { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromOrganizationalStructure;
        public UserFromOrganizationalStructureConditionParamsVM()
        {
            // Newtonsoft uses this parameterless constructor when it parses RightOperandValue, so
            // JSON without OrganizationalStructureIds yields an empty list rather than null.
            OrganizationalStructureIds = new();
        }
        public UserFromOrganizationalStructureConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromOrganizationalStructureConditionParamsVM>(condition.RightOperandValue);
            OrganizationalStructureIds = rightOperandValue.OrganizationalStructureIds;
        }

        /// <summary>
        /// The list starts empty rather than null, so Required alone never refuses it: at least one
        /// structure is needed.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            // For a null list, ?.Any() gives null, and != true treats both null and false as
            // failure; a null list and an empty list therefore each add the error, while one id
            // passes.
            if (OrganizationalStructureIds?.Any() != true)
                modelState.AddModelError(nameof(OrganizationalStructureIds), localizer["This field is required!"].Value);
        }
    }
}
