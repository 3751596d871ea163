/*
 * Form model for the user-from-organization condition, holding the selected organization ids,
 * which are stored as JSON in RightOperandValue.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserFromOrganizationConditionParamsVM : BaseConditionParamsVM
    {
        [Display(Name = "UserOrganizations")]
        [Required]
        public List<Guid> OrganizationIds { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromOrganization;
        public UserFromOrganizationConditionParamsVM()
        {
        }
        
        public UserFromOrganizationConditionParamsVM(UserConditionDefinitionDto condition) 
            : base(condition)
        {
            // This type has no list initialiser, so JSON without OrganizationIds leaves the
            // property null, and Required then refuses the form when it is posted back unchanged.
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromOrganizationConditionParamsVM>(condition.RightOperandValue);
            OrganizationIds = rightOperandValue.OrganizationIds;
        }
    }
}
