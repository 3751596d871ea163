/*
 * Tests the calling user's email address against a text value, with contains, not-contains, empty
 * and not-empty operators. The params class reads the value from JSON, taken either from a rule's
 * right operand or from a raw string. The condition looks up the calling user's contacts through
 * the data context and uses the first contact's address.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserEmailAddressConditionParams : ConditionParams
    {
        public Guid AttributeDefinitionId { get; set; }
        public string Value { get; set; }
        public UserEmailAddressConditionParams() { }
        public UserEmailAddressConditionParams(ConditionParams c) : base(c)
        {
            var @params = JsonConvert.DeserializeObject<UserEmailAddressConditionParams>(c.RightOperandValue);
            this.AttributeDefinitionId = @params.AttributeDefinitionId;
            this.Value = @params.Value;
        }
        public UserEmailAddressConditionParams(string conditionString)
        {
            // Builds params straight from a JSON string without copying any ConditionParams
            // fields.
            var @params = JsonConvert.DeserializeObject<UserEmailAddressConditionParams>(conditionString);
            this.AttributeDefinitionId = @params.AttributeDefinitionId;
            this.Value = @params.Value;
        }
    }
    public class UserEmailAddressCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserEmailAddressConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;

        public UserEmailAddressCondition(
            UserEmailAddressConditionParams _params,
            ICallingUserService callingUserService,
            DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            var emailAddress = (await this.context.ContactRepository.GetAllForPersonAsNoTrackingAsync(this.callingUserService.UserId)).Data
                .FirstOrDefault()?.EmailAddress ?? string.Empty;
            // Both sides are upper-cased, so containment ignores case. A missing or empty value
            // makes CONTAINS true and NOT CONTAINS false for any address.
            string conditionValue = this._params.Value?.ToUpper() ?? "";
            // CONTAINS
            if (string.Equals(_operator, "CONTAINS", StringComparison.OrdinalIgnoreCase))
            {
                return emailAddress.ToUpper().Contains(conditionValue);
            }
            // NOT CONTAINS
            else if (string.Equals(_operator, "NOT CONTAINS", StringComparison.OrdinalIgnoreCase))
            {
                return !emailAddress.ToUpper().Contains(conditionValue);
            }
            // NOT EMPTY
            else if (string.Equals(_operator, "NOT EMPTY", StringComparison.OrdinalIgnoreCase))
            {
                return (emailAddress != "");
            }
            // EMPTY
            else if (string.Equals(_operator, "EMPTY", StringComparison.OrdinalIgnoreCase))
            {
                return (emailAddress == "");
            }

            // Operator names are compared ignoring case; any other operator makes the condition
            // false.
            return false;
        }
    }
}
