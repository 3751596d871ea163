/*
 * Links assets to an issue when a rule fires. Each asset id from the params gets a new issue–asset
 * relation stamped with the current UTC time, unless such a relation already exists, and all
 * additions are committed together.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignAssetsToIssueActionParams
    {
        public List<Guid> AssetIds { get; set; }
    }

    public class AssignAssetsToIssueAction : IssueAction, IRuleAction
    {
        protected AssignAssetsToIssueActionParams _params { get; private set; }
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            // nothing to do here;
            return null;
        }

        public AssignAssetsToIssueAction(Guid issueId, AssignAssetsToIssueActionParams _params, DAOContext context) : base (issueId, context)
        { 
            this._params = _params; 
        }

        public async Task DoActionAsync()
        {
            // AssetIds must not be null, because foreach over a null list throws; an empty list
            // adds nothing but still commits.
            foreach (var assetId in _params.AssetIds)
            {
                // Asset ids already related to the issue in the store are skipped, so re-running
                // the action for an issue that is already linked adds no second relation.
                if (!context.IssueRelationRepository.ExistsIssueAssetRelation(issueId, assetId))
                {
                    IssueRelation relation = new IssueRelation() { IssueId = issueId, AssetId = assetId, CreatedDate = DateTime.UtcNow };
                    await context.IssueRelationRepository.AddAsync(relation);
                }
            }
            await context.CommitAsync();
        }
    }
}
