/*
 * Form model for the user-in-group condition. It holds either a list of group ids or a group-name
 * regex, and both are read from RightOperandValue JSON. Neither property carries Required, so
 * which one must be filled is decided in ApplyModelErrors according to Operator.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions
{
    public class UserHasGroupConditionParamsVM : BaseConditionParamsVM, IErrorModelApplicable
    {
        [Display(Name = "UserGroups")]
        public List<Guid> UserGroupIds { get; set; }

        [Display(Name = "UserGroupNameRegex")]
        public string UserGroupNameRegex { get; set; }

        public override int ConditionType => (int)Shared.Helpdesk.UserConditionType.UserHasGroup;
        public UserHasGroupConditionParamsVM()
        {
        }
        
        public UserHasGroupConditionParamsVM(UserConditionDefinitionDto condition) 
            : base(condition)
        {
            var rightOperandValue = JsonConvert.DeserializeObject<UserHasGroupConditionParamsVM>(condition.RightOperandValue);
            UserGroupIds = rightOperandValue.UserGroupIds;        
            UserGroupNameRegex = rightOperandValue.UserGroupNameRegex;   
        }

        /// <summary>
        /// Both checks are skipped for any operator other than "IN", "NOT IN" or "REGEX", and the
        /// comparison is exact and case-sensitive. For example, Operator "REGEX" with an empty id
        /// list and a regex of "  " checks only UserGroupNameRegex.
        /// </summary>
        public void ApplyModelErrors(ModelStateDictionary modelState, IStringLocalizer localizer)
        {
            var isRequiredMessage = localizer["This field is required!"].Value;
            if (this.Operator == "IN" || this.Operator == "NOT IN")
            {
                // ValidateParameter is reached only when the list is null or empty, so the value
                // it receives is always null or empty.
                if (UserGroupIds is null || !UserGroupIds.Any())
                {
                    ParameterValidationExtension.ValidateParameter(nameof(UserGroupIds), UserGroupIds, modelState, isRequiredMessage);
                }
            }
            if (this.Operator == "REGEX")
            {
                // Whitespace counts as missing, so a regex of "   " reaches the validation call as
                // well.
                if (string.IsNullOrWhiteSpace(this.UserGroupNameRegex))
                {
                    ParameterValidationExtension.ValidateParameter(nameof(UserGroupNameRegex), UserGroupNameRegex, modelState, isRequiredMessage);
                }
            }
        }
    }
}
