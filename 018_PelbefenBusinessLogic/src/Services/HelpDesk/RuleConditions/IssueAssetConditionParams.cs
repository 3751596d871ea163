/*
 * Carries the asset id list for an asset condition on issues. The copy constructor takes the
 * shared fields through ConditionParams and reads AssetIds from the JSON held in
 * RightOperandValue.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAssetConditionParams : ConditionParams
    {
        public List<Guid> AssetIds { get; set; }

        public IssueAssetConditionParams()
        {
        }

        public IssueAssetConditionParams(ConditionParams c) : base(c)
        {
            var thisObject = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAssetConditionParams>(c.RightOperandValue);
            AssetIds = thisObject.AssetIds;
        }
    }
}
