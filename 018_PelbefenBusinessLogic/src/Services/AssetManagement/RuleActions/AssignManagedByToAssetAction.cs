/*
 * Rule action that assigns a person to an asset in the ManagedBy role. It supplies only the person
 * id and the assignee type. AssignPersonToAssetBaseAction.DoActionAsync reads both, then does the
 * person lookups and the assignment call.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    public class AssignManagedByToAssetActionParams
    {
        public Guid? ManagedByPersonId { get; set; }
    }

    public class AssignManagedByToAssetAction : AssignPersonToAssetBaseAction
    {
        private readonly AssignManagedByToAssetActionParams _params;

        public AssignManagedByToAssetAction(Guid assetId, AssignManagedByToAssetActionParams _params, DAOContext context, IServiceProvider serviceProvider) : base(assetId, context, serviceProvider)
        {
            this._params = _params;
        }

        /// <summary>
        /// Null when either the params object or its id is null, and the base action then returns
        /// without doing anything.
        /// </summary>
        protected override Guid? PersonId => _params?.ManagedByPersonId;

        protected override AssestAssigneePersonType AssigneeType => AssestAssigneePersonType.ManagedBy;
    }
}
