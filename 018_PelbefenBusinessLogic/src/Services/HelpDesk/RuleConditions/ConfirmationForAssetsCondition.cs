/*
 * Tests whether an asset is waiting for a receipt or a return confirmation and compares that with
 * the = or != operator. This works for a single asset through the repository or as filters on an
 * asset query. The wanted state is one of two fixed strings read from the JSON right operand. Each
 * query filter spells out the waiting state from the asset's current user, previous user and
 * confirmation fields. The false filter mirrors the true filter with the operators swapped.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;

public class ConfirmationForAssetsConditionParams : ConditionParams
{
    public string FieldName { get; set; }
    public string ConfirmationAssetState { get; set; }


    public ConfirmationForAssetsConditionParams()
    {

    }

    public ConfirmationForAssetsConditionParams(ConditionParams c) : base(c)
    {
        // Only the confirmation state is taken from the JSON; this constructor does not set
        // FieldName.
        ConfirmationAssetState = JsonConvert.DeserializeObject<ConfirmationForAssetsConditionParams>(c.RightOperandValue).ConfirmationAssetState;
    }

}

public class ConfirmationForAssetsCondition : AssetCondition, ISubjectCondition
{
    private readonly DAOContext context;
    public string ConfirmationAssetState { get; set; }

    public string FieldName { get; set; }
    public ConfirmationForAssetsCondition(Asset asset, ConfirmationForAssetsConditionParams _params, DAOContext context) : base(asset, _params.Operator, _params.RightOperandValue)
    {
        this.context= context;
        FieldName = _params.FieldName;
        ConfirmationAssetState = _params.ConfirmationAssetState;
    }

    public bool CheckCondition()
    {
        return CheckConditionAsync().GetAwaiter().GetResult();
    }

    public async Task<bool> CheckConditionAsync()
    {
        bool result = false;
        // An asset with an empty id is treated as not waiting, so = yields false and != yields
        // true for it.
        if (asset.Id != Guid.Empty)
        {

            // A state string other than the two checked here leaves result false, with the same
            // effect as an asset with an empty id.
            if (ConfirmationAssetState == "Wait receipt confirmation")
            {
                result = await context.AssetRepository.IsAssetWaitingReceiptConfirmation(asset.Id);
            }
            if (ConfirmationAssetState == "Wait return confirmation")
            {
                result = await context.AssetRepository.IsAssetWaitingReturnConfirmation(asset.Id);
            }
            
        }

        // Operators are matched after upper-casing. Anything other than = or != returns false
        // whatever the asset's state.
        if (_operator.ToUpper() == "=")
        {
            return result;
        }
        if (_operator.ToUpper() == "!=")
        {
            return !result;
        }
        return false;
    }

    public override IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q)
    {

        if (_operator.ToUpper() == "=")
        {
            if (ConfirmationAssetState == "Wait receipt confirmation")
            {
                // Waiting for receipt means the asset has a user who has not yet confirmed
                // receiving it.
                q = q.Where(asset => asset.UsedById != null && asset.ReceiptConfirmationById == null);
            }
            if (ConfirmationAssetState == "Wait return confirmation")
            {
                // Waiting for return means nobody uses the asset, a previous user is recorded, and
                // the return has not been confirmed.
                q = q.Where(asset => asset.UsedById == null && asset.OldUsedById != null && asset.ReturnConfirmationById == null);
            }
        }
        else if (_operator.ToUpper() == "!=")
        { 
            if (ConfirmationAssetState == "Wait receipt confirmation")
            {
                // Logical negation of the matching = filter, so each asset satisfies exactly one
                // of the two for a given state.
                q = q.Where(asset => asset.UsedById == null || asset.ReceiptConfirmationById != null);
            }
            if (ConfirmationAssetState == "Wait return confirmation")
            {
                q = q.Where(asset => asset.UsedById != null || asset.OldUsedById == null || asset.ReturnConfirmationById != null);
            }
        }

        return q;
    }

    public override IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q)
    {

        if (_operator.ToUpper() == "=")
        {
            if (ConfirmationAssetState == "Wait receipt confirmation")
            {
                // The false filters reuse the != expressions of GetDataQueryOnTrue here and its =
                // expressions in the != branch below, so the true and false queries split the
                // assets between them. An unknown operator or state leaves both queries
                // unfiltered.
                q = q.Where(asset => asset.UsedById == null || asset.ReceiptConfirmationById != null);
            }
            if (ConfirmationAssetState == "Wait return confirmation")
            {
                q = q.Where(asset => asset.UsedById != null || asset.OldUsedById == null || asset.ReturnConfirmationById != null);
            }
        }
        else if (_operator.ToUpper() == "!=")
        {
            if (ConfirmationAssetState == "Wait receipt confirmation")
            {
                q = q.Where(asset => asset.UsedById != null && asset.ReceiptConfirmationById == null);
            }
            if (ConfirmationAssetState == "Wait return confirmation")
            {
                q = q.Where(asset => asset.UsedById == null && asset.OldUsedById != null && asset.ReturnConfirmationById == null);
            }
        }

        return q;
    }

}
