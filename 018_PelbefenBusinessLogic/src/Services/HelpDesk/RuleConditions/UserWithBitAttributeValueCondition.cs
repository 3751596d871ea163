/*
 * Rule condition that is true when the calling user's stored value for a given attribute equals
 * the configured boolean written as text.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserWithBitAttributeValueCondition : SubjectCondition, ISubjectCondition
    {
        /// <summary>
        /// Supplies the attribute definition id and the expected boolean.
        /// </summary>
        private readonly UserWithBitAttributeValueConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;
        public List<Guid> roleIds { get; private set; }

        public UserWithBitAttributeValueCondition(
            UserWithBitAttributeValueConditionParams _params,
            ICallingUserService callingUserService,
            DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        public bool CheckCondition()
        {
            // Blocks on the repository call and compares the stored text ordinally with
            // bool.ToString(), which yields "True" or "False". A stored "true" or "1" therefore
            // does not match.
            return context.PersonDAORepository.GetPersonAttributeValue(_params.AttributeDefinitionId, callingUserService.UserId).GetAwaiter().GetResult() == _params.Value.ToString();
        }
    }
}
