/*
 * Evaluates a rule condition on the assets linked to a ticket, in two ways that should agree.
 * CheckCondition answers for one Issue, either from the object or through the repository. The two
 * query methods narrow an IssueEF query to the tickets on which the condition holds, or on which
 * it fails. The test is chosen by the operator (IN or NOT IN, compared without regard to case) and
 * by a substring of leftOperandValue. Any other combination gives false in memory and leaves the
 * query unfiltered.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAssetCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;

        /// <summary>
        /// Asset ids taken from the params at construction; every branch compares the ticket's
        /// asset ids against this list.
        /// </summary>
        public List<Guid> assetIds { get; set; }


        public IssueAssetCondition(Issue issue, IssueAssetConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            assetIds = _params.AssetIds;
        }

        public bool CheckCondition()
        {
            // Blocks on the async check so that callers needing a synchronous answer get the same
            // result.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<Guid> issueAssetIds;

            // An empty Id marks a ticket not yet saved, so its assets are read from the object
            // rather than from the repository.
            if (issue.Id == Guid.Empty)
            {
                // A non-null Assets wins even when it is empty; only a null Assets falls back to
                // flattening and deduplicating the ids in all AttributesAssets values.
                issueAssetIds = issue.Assets?.Select(x => x.Id).ToList() ?? issue.AttributesAssets.SelectMany(x => x.Value).Distinct().Select(id => id).ToList();
            }
            else
            {
                issueAssetIds = await context.IssueRepository.GetAssetIds(issue.Id);
            }

            // A ticket with no assets fails every form, NOT IN included, so such a ticket is never
            // reported true.
            if (issueAssetIds == null || !issueAssetIds.Any()) return false;

            // Asset.Id and the Any form give the same answer here, but the query methods leave the
            // query unfiltered for Asset.Id.
            if (leftOperandValue.Contains("Asset.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // One shared id is enough for IN, and NOT IN needs no overlap at all.
                    return issueAssetIds.Any(x => assetIds.Contains(x));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !issueAssetIds.Any(x => assetIds.Contains(x));
                }
            }
            else if (leftOperandValue.Contains("IssueAssets.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    return issueAssetIds.Any(x => assetIds.Contains(x));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !issueAssetIds.Any(x => assetIds.Contains(x));
                }
            }
            else if (leftOperandValue.Contains("IssueAssets.All.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // All IN holds when no linked asset lies outside the list. With assets {A, B}
                    // and list {A}, Any IN is true, All IN is false and All NOT IN is true.
                    return !issueAssetIds.Any(x => !assetIds.Contains(x));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return issueAssetIds.Any(x => !assetIds.Contains(x));
                }
            }


            // Reached when the operator is neither IN nor NOT IN, or when the operand contains
            // none of the three strings.
            return false;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Contains("IssueAssets.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // Linked assets are the relations that carry an AssetId; relations without one
                    // are ignored, and HasValue guards the Value access.
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue && assetIds.Contains(r.AssetId.Value)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    // Requiring at least one linked asset matches the in-memory check, which gives
                    // false for tickets that have none.
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && !x.IssueRelationIssue.Any(r => r.AssetId.HasValue && assetIds.Contains(r.AssetId.Value)));
                }
            }
            else if (leftOperandValue.Contains("IssueAssets.All.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && !x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetIds.Contains(r.AssetId.Value)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetIds.Contains(r.AssetId.Value)));
                }
            }

            // An unknown operator, or an operand that matches neither string, returns the query
            // unchanged.
            return q;
        }

        /// <summary>
        /// Each branch is the complement of the true filter, except that the All forms and the
        /// Any NOT IN form still exclude tickets with no linked asset.
        /// </summary>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Contains("IssueAssets.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    q = q.Where(x => !x.IssueRelationIssue.Any(r => r.AssetId.HasValue && assetIds.Contains(r.AssetId.Value)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue && assetIds.Contains(r.AssetId.Value)));
                }
            }
            else if (leftOperandValue.Contains("IssueAssets.All.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetIds.Contains(r.AssetId.Value)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {

                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && !x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetIds.Contains(r.AssetId.Value)));
                }
            }

            return q;
        }
    }
}
