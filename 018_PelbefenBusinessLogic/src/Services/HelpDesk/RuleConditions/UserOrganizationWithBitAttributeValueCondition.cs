/*
 * Decides whether every organization the calling user belongs to has a given boolean custom
 * attribute set to a given value. The params read the attribute definition id and the expected
 * value from JSON. CheckConditionAsync loads the caller's organization ids and fetches each
 * organization's attribute value in parallel. It accepts only when every organization has a value
 * and all the values equal the expected one. The params type for a dictionary-valued attribute
 * reads an attribute id and a list of accepted values in the same way.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserOrganizationWithBitAttributeValueConditionParams : ConditionParams
    {
        public Guid AttributeDefinitionId { get; set; }
        public bool Value { get; set; }

        public UserOrganizationWithBitAttributeValueConditionParams()
        {
        }
        
        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type, taking both
        /// the attribute id and the expected value.
        /// </summary>
        public UserOrganizationWithBitAttributeValueConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserOrganizationWithBitAttributeValueConditionParams>(c.RightOperandValue);
            AttributeDefinitionId = _params.AttributeDefinitionId;
            Value = _params.Value;
        }

        public UserOrganizationWithBitAttributeValueConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserOrganizationWithBitAttributeValueConditionParams>(conditionString);
            AttributeDefinitionId = _params.AttributeDefinitionId;
            Value = _params.Value;
        }
    }


    public class UserOrganizationWithBitAttributeValueCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserOrganizationWithBitAttributeValueConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;
        public UserOrganizationWithBitAttributeValueCondition(UserOrganizationWithBitAttributeValueConditionParams _params, ICallingUserService callingUserService, DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        /// <summary>
        /// Blocks on the async path, so the calling thread waits for all the lookups.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            var organizations = await context.OrganizationPersonRepository.GetAllPersonOrganizationIdsAsync(callingUserService.UserId);
            // All lookups start before any is awaited, and Task.WhenAll returns their results in
            // the same order as the organization ids.
            var result = await Task.WhenAll(organizations.Select(orgId => context.OrganizationsRepository.GetOrganizationCustomBitAttributeValue(orgId, _params.AttributeDefinitionId)));
            // No organizations, or any organization without a value, gives false whatever the
            // expected value is.
            if (!result.Any() || !result.All(x => x.HasValue))
                return false;
            // Values [true, true] with Value true give true, and [true, false] give false. A list
            // such as [true, null] has already returned false above.
            return result.All(x => x == _params.Value);
        }
    }

    public class UserOrganizationWithDictionaryAttributeValueConditionParams : ConditionParams
    {
        public Guid AttributeDefinitionId { get; set; }
        public List<string> DictionaryValues { get; set; }

        public UserOrganizationWithDictionaryAttributeValueConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type, taking the
        /// attribute id and the list of accepted values.
        /// </summary>
        public UserOrganizationWithDictionaryAttributeValueConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserOrganizationWithDictionaryAttributeValueConditionParams>(c.RightOperandValue);
            AttributeDefinitionId = _params.AttributeDefinitionId;
            DictionaryValues = _params.DictionaryValues;
        }

        /// <summary>
        /// Reads the whole string as JSON of this type, taking the attribute id and the accepted
        /// values.
        /// </summary>
        public UserOrganizationWithDictionaryAttributeValueConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserOrganizationWithDictionaryAttributeValueConditionParams>(conditionString);
            AttributeDefinitionId = _params.AttributeDefinitionId;
            DictionaryValues = _params.DictionaryValues;
        }
    }
}
