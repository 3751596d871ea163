/*
 * Rule action that assigns one person to an asset as both user and manager. It does this by giving
 * the ManagedByUsedBy assignee type to the shared base action, which performs the lookups and the
 * assignment call.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    public class AssignUsedByAndManagedByToAssetActionParams
    {
        public Guid? UsedByAndManagedByPersonId { get; set; }
    }

    public class AssignUsedByAndManagedByToAssetAction : AssignPersonToAssetBaseAction
    {
        private readonly AssignUsedByAndManagedByToAssetActionParams _params;

        public AssignUsedByAndManagedByToAssetAction(Guid assetId, AssignUsedByAndManagedByToAssetActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(assetId, context, serviceProvider)
        {
            this._params = _params;
        }

        /// <summary>
        /// A null params object or a null id yields null, and the base DoActionAsync then returns
        /// early without touching the asset.
        /// </summary>
        protected override Guid? PersonId => _params?.UsedByAndManagedByPersonId;

        protected override AssestAssigneePersonType AssigneeType => AssestAssigneePersonType.ManagedByUsedBy;
    }
}
