/*
 * Issue dictionary-attribute parameters reuse the asset parameter class unchanged, adding no
 * members.
 */
using Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueDictionaryAttributeValueActionParams : SetAssetDictionaryAttributeValueActionParams
    {
    }
}
