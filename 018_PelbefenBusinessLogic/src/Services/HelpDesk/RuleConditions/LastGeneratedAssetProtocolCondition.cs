using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Shared.AssetManagement;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Parameters for the LastGeneratedAssetProtocolCondition.
    /// This class holds additional parameters of the condition in form of a json string after deserialization.
    /// Can be used outside of the LastGeneratedAssetProtocolCondition to get the parameters.
    /// </summary>
    public class LastGeneratedAssetProtocolConditionParams : ConditionParams
    {
        public List<ProtocolType> SelectedProtocolTypes { get; set; }

        public bool IsTransferProtocolRelatedToUsedBy { get; set; } = false; // if true the transfer type protocol has to be assigned to the used by of the asset
        public bool IsTransferProtocolRelatedToOldUsedBy { get; set; } = false; // if true the transfer type protocol has to be assigned to the old used by of the asset

        public LastGeneratedAssetProtocolConditionParams()
        {

        }

        public LastGeneratedAssetProtocolConditionParams(ConditionParams c) : base(c)
        {
            // The three fields are copied from the JSON operand; missing flags keep their false
            // default.
            var json = JsonConvert.DeserializeObject<LastGeneratedAssetProtocolConditionParams>(c.RightOperandValue);
            SelectedProtocolTypes = json.SelectedProtocolTypes;
            IsTransferProtocolRelatedToUsedBy = json.IsTransferProtocolRelatedToUsedBy;
            IsTransferProtocolRelatedToOldUsedBy = json.IsTransferProtocolRelatedToOldUsedBy;
        }
    }

    /// <summary>
    /// This class provides the functionality to check if an Asset complies with the LastGeneratedAssetProtocolCondition.
    /// </summary>
    public class LastGeneratedAssetProtocolCondition : AssetCondition, ISubjectCondition
    {
        private readonly DAOContext _context;
        public List<ProtocolType> SelectedProtocolTypes { get; set; }

        public bool IsTransferProtocolRelatedToUsedBy { get; set; } = false; // if true the transfer type protocol has to be assigned to the used by of the asset
        public bool IsTransferProtocolRelatedToOldUsedBy { get; set; } = false; // if true the transfer type protocol has to be assigned to the old used by of the asset

        public LastGeneratedAssetProtocolCondition(Asset asset, LastGeneratedAssetProtocolConditionParams _params, DAOContext context) : base(asset, _params.Operator, _params.RightOperandValue)
        {
            _context = context;
            SelectedProtocolTypes = _params.SelectedProtocolTypes;
            IsTransferProtocolRelatedToUsedBy = _params.IsTransferProtocolRelatedToUsedBy;
            IsTransferProtocolRelatedToOldUsedBy = _params.IsTransferProtocolRelatedToOldUsedBy;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns true when the asset's most recently generated protocol type is in (for "=") or
        /// not in (for "!=") SelectedProtocolTypes.
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            if (asset == null) return false;

            var lastProtocolType = await _context.ProtocolRepository.GetLastGeneratedAssetProtocolTypeAsync(asset.Id);
            // An asset with no generated protocol never matches, whatever the operator.
            if (lastProtocolType == null) return false;

            // The person check applies only when the last protocol is Übergabe and Übergabe is
            // selected; otherwise the plain type comparison below decides.
            if (lastProtocolType == ProtocolType.Handover)
            {
                if (SelectedProtocolTypes.Contains(ProtocolType.Handover))
                {
                    // When a person link is required, its result is returned directly and the
                    // operator is not consulted, so "!=" behaves like "=" here.
                    if (IsTransferProtocolRelatedToUsedBy || IsTransferProtocolRelatedToOldUsedBy)
                    {
                        // If both flags are set, the current used-by takes precedence and the old
                        // used-by is ignored.
                        Guid? personId = null;

                        // get the used by id of the asset
                        if (IsTransferProtocolRelatedToUsedBy) personId = await _context.AssetRepository.GetUsedByIdByAssetId(asset.Id);

                        // get the last old used by id of the asset
                        else if (IsTransferProtocolRelatedToOldUsedBy) personId = await _context.AssetRepository.GetLastOldUsedByIdByAssetId(asset.Id);

                        // if the protocol is not related to the person, return false
                        return await _context.ProtocolRepository.IsAssetProtocolRelatedToPerson(asset.Id, personId);
                    }
                }
            }

            // ToUpper has no effect on these symbols; it only keeps the style of the other
            // conditions.
            if (_operator.ToUpper() == "=")
            {
                return SelectedProtocolTypes.Contains(lastProtocolType.Value);
            }
            else if (_operator.ToUpper() == "!=")
            {
                return !SelectedProtocolTypes.Contains(lastProtocolType.Value);
            }

            return false;
        }
    }
}
