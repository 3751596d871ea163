/*
 * Rule action that assigns a person to an asset in the UsedBy role. The lookups and the assignment
 * call are left to the shared base action.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    public class AssignUsedByToAssetActionParams
    {
        public Guid? UsedByPersonId { get; set; }
    }

    public class AssignUsedByToAssetAction : AssignPersonToAssetBaseAction
    {
        private readonly AssignUsedByToAssetActionParams _params;

        public AssignUsedByToAssetAction(Guid assetId, AssignUsedByToAssetActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(assetId, context, serviceProvider)
        {
            this._params = _params;
        }

        /// <summary>
        /// Null when the params object or its id is missing, which makes the base action do
        /// nothing.
        /// </summary>
        protected override Guid? PersonId => _params?.UsedByPersonId;

        protected override AssestAssigneePersonType AssigneeType => AssestAssigneePersonType.UsedBy;
    }
}
