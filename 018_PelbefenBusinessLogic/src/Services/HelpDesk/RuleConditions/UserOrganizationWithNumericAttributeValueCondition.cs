/*
 * Rule condition that compares a numeric custom attribute of each of the calling user's
 * organizations against a threshold. It fetches all values, rejects an empty or incomplete set,
 * and then requires every value to satisfy the configured comparison operator.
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
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserOrganizationWithNumericAttributeValueCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserOrganizationWithNumericAttributeValueConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;

        /// <summary>
        /// The subject is null; the calling user is resolved through the injected service when the
        /// check runs.
        /// </summary>
        public UserOrganizationWithNumericAttributeValueCondition(
            UserOrganizationWithNumericAttributeValueConditionParams _params, 
            ICallingUserService callingUserService, 
            DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        /// <summary>
        /// Synchronous entry point that blocks on the async check.
        /// </summary>
        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
		}

		public async Task<bool> CheckConditionAsync()
        {
                // Starts one attribute lookup per organization and awaits them all; Task.WhenAll
                // returns the results in the same order as the organization ids.
                var organizationCustomAttributeValues = await Task.WhenAll((
                            await context.OrganizationPersonRepository.GetAllPersonOrganizationIdsAsync(callingUserService.UserId))
                                .Select(async orgId => await context.OrganizationsRepository.GetOrganizationCustomNumericAttributeValue(orgId, _params.AttributeDefinitionId)));
                // False when the user has no organizations or any organization lacks a value, so
                // the null-forgiving reads below never see null.
                if (!organizationCustomAttributeValues.Any() || !organizationCustomAttributeValues.All(x => x != null))
                {
                    return false;
                }

                // Every organization must pass. For example, with ">" and threshold 10, values 12
                // and 15 give true, while 12 and 8 give false.
                if (_operator == ">")
                {
                    return organizationCustomAttributeValues.All(x => x!.Value > _params.ThresholdValue);
                }
                else if (_operator == "<")
                {
                    return organizationCustomAttributeValues.All(x => x!.Value < _params.ThresholdValue);
                }
                else if (_operator == ">=")
                {
                    return organizationCustomAttributeValues.All(x => x!.Value >= _params.ThresholdValue);
                }
                else if (_operator == "<=")
                {
                    return organizationCustomAttributeValues.All(x => x!.Value <= _params.ThresholdValue);
                }
                else if (_operator == "=")
                {
                    // Exact double equality, so 9.999 does not equal 10.
                    return organizationCustomAttributeValues.All(x => x!.Value == _params.ThresholdValue);
                }

                // Unknown operator strings fail the condition.
                return false;
        }
    }
}
