/*
 * Form model for a condition on a dictionary attribute of the user's organization: it pairs an
 * attribute definition id with the chosen dictionary values. Both are read from one
 * RightOperandValue JSON object through two different model types.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.FormAttributeCondition.Conditions;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserFromOrganizationDictionaryAttributeConditionParamsVM : BaseConditionParamsVM
    {
        [Required(ErrorMessage = "Attribute is required!")]
        public Guid AttributeDefinitionId { get; set; }

        /// <summary>
        /// In the interpolated string, {{0}} becomes a literal {0}, which Required's message
        /// formatting replaces with the display name; with no Display attribute that is the
        /// property name, so the message reads "You should fill out a DictionaryValues."
        /// </summary>
        [Required(ErrorMessage = $"You should fill out a {{0}}.")]
        public List<string> DictionaryValues { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserFromOrganizationDictionaryAttribute;

        public UserFromOrganizationDictionaryAttributeConditionParamsVM()
        {
        }
        
        public UserFromOrganizationDictionaryAttributeConditionParamsVM(UserConditionDefinitionDto condition) : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<UserFromOrganizationDictionaryAttributeConditionParamsVM>(condition.RightOperandValue);
            AttributeDefinitionId = rightOperandValue.AttributeDefinitionId;
            // The second parse, as DictionaryConditionParamsVM, supplies only DictionaryValues, so
            // the stored JSON must use that model's property name.
            var specificCondition = JsonConvert.DeserializeObject<DictionaryConditionParamsVM>(condition.RightOperandValue);
            DictionaryValues = specificCondition.DictionaryValues;
        }
    }
}
