/*
 * Holds the parameters for a condition on asset states: a field name and the list of state ids
 * chosen for it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class AssetStateConditionParams : ConditionParams
    {
        public string FieldName { get; set; }
        public List<Guid> AssetStateIds { get; set; }
        public AssetStateConditionParams()
        {

        }

        /// <summary>
        /// The copy constructor fills only AssetStateIds from the right operand's JSON, leaving
        /// FieldName null.
        /// </summary>
        public AssetStateConditionParams(ConditionParams c) : base(c)
        {
            AssetStateIds = (JsonConvert.DeserializeObject<AssetStateConditionParams>(c.RightOperandValue)).AssetStateIds;
        }
    }

}
