/*
 * Condition parameters that match on a list of organization types. They are built from either a
 * form-attribute condition or a rule condition whose right operand holds the list as JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.Core.OrganizationType;

public class OrganizationTypeConditionParamsVM : BaseConditionParamsVM {
    [Display(Name = "Organization types")]
    public List<Guid> OrganizationTypeIds { get; set; }

    public override int ConditionType => (int)RuleConditionType.OrganizationType;

    /// <summary>
    /// Json.NET uses this public parameterless constructor when deserializing the operand JSON in
    /// the constructors below.
    /// </summary>
    public OrganizationTypeConditionParamsVM() { }

    /// <summary>
    /// Deserializes the operand into a temporary instance and keeps only its list, so JSON such as
    /// {"OrganizationTypeIds":[...]} works. A missing property leaves the list null.
    /// </summary>
    public OrganizationTypeConditionParamsVM(FormAttributeConditionDto condition) : base(condition) {
        OrganizationTypeIds = JsonConvert.DeserializeObject<OrganizationTypeConditionParamsVM>(condition.RightOperandValue).OrganizationTypeIds;
    }

    public OrganizationTypeConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition) {
        OrganizationTypeIds = JsonConvert.DeserializeObject<OrganizationTypeConditionParamsVM>(condition.RightOperandValue).OrganizationTypeIds;
    }
}
