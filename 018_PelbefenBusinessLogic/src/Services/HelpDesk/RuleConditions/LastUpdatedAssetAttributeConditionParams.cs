using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Parameters for the LastUpdatedAssetAttributeCondition.
    /// This class holds additional parameters of the condition in form of a json string after deserialization.
    /// Can be used outside of the LastUpdatedAssetAttributeCondition to get the parameters.
    /// </summary>
    public class LastUpdatedAssetAttributeConditionParams : ConditionParams
    {
        public List<string> SelectedAttributeIds { get; set; }

        public LastUpdatedAssetAttributeConditionParams()
        {
        }

        public LastUpdatedAssetAttributeConditionParams(ConditionParams c) : base(c)
        {
            // SelectedAttributeIds is read from the JSON operand; a null operand makes json null
            // and this line throws.
            var json = JsonConvert.DeserializeObject<LastUpdatedAssetAttributeConditionParams>(c.RightOperandValue);
            SelectedAttributeIds = json.SelectedAttributeIds;
        }
    }
}
