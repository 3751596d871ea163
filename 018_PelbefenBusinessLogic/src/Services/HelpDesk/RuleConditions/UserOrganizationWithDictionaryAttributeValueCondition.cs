/*
 * Rule condition that checks a dictionary or string-list custom attribute on every organization
 * the calling user belongs to. It reads the user's organization ids, fetches the attribute's data
 * type, collects each organization's values for that type, and then applies "IN" or "NOT IN"
 * against the configured value list. Every organization must pass.
 */
using Microsoft.Data.SqlClient;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Has no subject; the user comes from the calling user service on each check.
    /// </summary>
    public class UserOrganizationWithDictionaryAttributeValueCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserOrganizationWithDictionaryAttributeValueConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;

        /// <summary>
        /// Passes a null subject to the base, and takes the operator and left operand from the
        /// params.
        /// </summary>
        public UserOrganizationWithDictionaryAttributeValueCondition(
            UserOrganizationWithDictionaryAttributeValueConditionParams _params, 
            ICallingUserService callingUserService, 
            DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        /// <summary>
        /// Blocks the calling thread until the async check finishes.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
		}

		public async Task<bool> CheckConditionAsync()
        {
                // Organization ids for the current caller; everything below is decided over this
                // set.
                var personOrganizationsIds = await context.OrganizationPersonRepository.GetAllPersonOrganizationIdsAsync(callingUserService.UserId);
                var organizationCustomAttributeValues = await Task.WhenAll((
                            await context.OrganizationPersonRepository.GetAllPersonOrganizationIdsAsync(callingUserService.UserId))
                                .Select(async orgId => await context.OrganizationsRepository.GetOrganizationCustomBitAttributeValue(orgId, _params.AttributeDefinitionId)));
                // A user with no organizations never matches, for either operator.
                if (!personOrganizationsIds.Any())
                {
                    return false;
                }

                // Chooses how values are read; any type other than DictionaryValue or String
                // yields false.
                var attributeDefinitionType = await context.AttributeDefinitionDAORepository.GetAttributeDataType(_params.AttributeDefinitionId);
                if (attributeDefinitionType == AttributeDataType.DictionaryValue)
                {
                    // Maps each organization id to the dictionary value ids stored in its
                    // attribute.
                    Dictionary<Guid, List<Guid?>> organizationWithDictionaryValueIds = new Dictionary<Guid, List<Guid?>>();
                    foreach (Guid organizationId in personOrganizationsIds)
                    {
                        // Looks organizations up one after another; Dictionary.Add throws if the
                        // same organization id appears twice.
                        organizationWithDictionaryValueIds.Add(organizationId, await context.OrganizationsRepository.GetOrganizationCustomDictionaryIdsAttributeValue(organizationId, _params.AttributeDefinitionId));
                    }

                    // An organization with no stored value makes the whole condition false, even
                    // for "NOT IN".
                    if (organizationWithDictionaryValueIds.Values.Any(x => !x.Any()))
                    {
                        return false;
                    }

                    // Each configured value must be GUID text, because new Guid throws
                    // FormatException on other input.
                    var valuesConverted = _params.DictionaryValues.Select(v => new Guid(v));
                    // IN passes when every organization holds at least one configured value. For
                    // example, with values {A,B}, organizations holding [A] and [B,C] pass, while
                    // [A] and [C] fail.
                    if (_operator == "IN")
                    {
                        return organizationWithDictionaryValueIds.All(x => valuesConverted.Any(y => x.Value.Contains(y)));
                    }
                    else if (_operator == "NOT IN")
                    {
                        // NOT IN passes when no organization holds any configured value. For
                        // example, with values {A}, organizations holding [B] and [C] pass.
                        return organizationWithDictionaryValueIds.All(x => !valuesConverted.Any(y => x.Value.Contains(y)));
                    }
                }
                else if (attributeDefinitionType == AttributeDataType.String)
                {
                    // Same flow as the dictionary branch, but it compares the configured strings
                    // directly with each organization's string list.
                    Dictionary<Guid, List<string>> organizationWithDictionaryStringValues = new Dictionary<Guid, List<string>>();
                    foreach (Guid organizationId in personOrganizationsIds)
                    {
                        // Reads each organization's string list for the attribute in turn.
                        organizationWithDictionaryStringValues.Add(organizationId, await context.OrganizationsRepository.GetOrganizationCustomStringListAttributeValue(organizationId, _params.AttributeDefinitionId));
                    }

                    // An organization without values makes the condition false.
                    if (organizationWithDictionaryStringValues.Values.Any(x => !x.Any()))
                    {
                        return false;
                    }

                    if (_operator == "IN")
                    {
                        // String comparison uses List.Contains, so it is exact and case-sensitive.
                        return organizationWithDictionaryStringValues.All(x => _params.DictionaryValues.Any(y => x.Value.Contains(y)));
                    }
                    else if (_operator == "NOT IN")
                    {
                        // True only if no organization lists any configured string.
                        return organizationWithDictionaryStringValues.All(x => !_params.DictionaryValues.Any(y => x.Value.Contains(y)));
                    }

                    // Any operator other than "IN" or "NOT IN" fails the check.
                    return false;
                }
                else
                {
                    // Attribute types without a handler here never match.
                    return false;
                }

                return false;
        }
    }
}
