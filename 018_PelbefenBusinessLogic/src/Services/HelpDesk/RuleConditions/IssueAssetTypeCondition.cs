/*
 * Evaluates a rule condition on the types of the assets linked to a ticket. The params type reads
 * the chosen type ids from the JSON in RightOperandValue. The condition then answers for one
 * ticket through repository calls keyed by issue.Id, or narrows an IssueEF query by the
 * AssetTypeId of each linked asset. IssueAssets.Any.Id tests whether some linked asset has a
 * listed type, and IssueAssets.All.Id whether every one does, each under IN or NOT IN.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAssetTypeConditionParams : ConditionParams
    {
        public List<Guid> AssetTypeIds { get; set; }

        public IssueAssetTypeConditionParams() { }
        public IssueAssetTypeConditionParams(ConditionParams c) : base(c)
        {
            // Deserializes RightOperandValue as this same type and keeps only AssetTypeIds; the
            // other fields come from the base copy of c.
            AssetTypeIds = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueAssetTypeConditionParams>(c.RightOperandValue).AssetTypeIds;
        }
    }


    public class IssueAssetTypeCondition : IssueCondition, ISubjectCondition
    {
        DAOContext context;
        public List<Guid> assetTypeIds { get; set; }


        public IssueAssetTypeCondition(Issue issue, IssueAssetTypeConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            assetTypeIds = _params.AssetTypeIds;
            this.context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var result = false;

            // With no related asset the result is false for every operand and operator, before any
            // type is compared.
            if (!await context.IssueRepository.AnyRelatedAsset(issue.Id))
            {
                return result;
            }

            if (leftOperandValue.Contains("IssueAssets.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // The repository answer is returned as it is for IN and negated for NOT IN.
                    return await context.IssueRepository.AnyRelatedAssetWithType(issue.Id, assetTypeIds);

                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return !await context.IssueRepository.AnyRelatedAssetWithType(issue.Id, assetTypeIds);
                }
            }
            if (leftOperandValue.Contains("IssueAssets.All.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // All IN is the negation of "some asset has a type outside the list". With
                    // types {T1, T2} and list {T1}, All IN is false and All NOT IN is true.
                    return !await context.IssueRepository.AnyRelatedAssetWithDifferentType(issue.Id, assetTypeIds);

                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    return await context.IssueRepository.AnyRelatedAssetWithDifferentType(issue.Id, assetTypeIds);
                }
            }

            // Reached for an operator other than IN or NOT IN, or for an operand that contains
            // neither string.
            return result;
        }

        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Contains("IssueAssets.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // The type is reached through the Asset navigation of each relation that
                    // carries an AssetId.
                    q = q.Where(i => i.IssueRelationIssue.Any(x => x.AssetId.HasValue && assetTypeIds.Contains(x.Asset.AssetTypeId)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    // Keeps tickets with no asset of a listed type, including tickets with no
                    // linked asset at all.
                    q = q.Where(i => !i.IssueRelationIssue.Any(x => x.AssetId.HasValue && assetTypeIds.Contains(x.Asset.AssetTypeId)));
                }
            }

            if (leftOperandValue.Contains("IssueAssets.All.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // The leading Any requires at least one linked asset, so tickets without one
                    // never satisfy an All filter.
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && !x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetTypeIds.Contains(r.Asset.AssetTypeId)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetTypeIds.Contains(r.Asset.AssetTypeId)));
                }
            }

            return q;
        }

        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (leftOperandValue.Contains("IssueAssets.Any.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // For the Any forms, the false filters are the true filters with IN and NOT IN
                    // swapped.
                    q = q.Where(i => !i.IssueRelationIssue.Any(x => x.AssetId.HasValue && assetTypeIds.Contains(x.Asset.AssetTypeId)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(i => i.IssueRelationIssue.Any(x => x.AssetId.HasValue && assetTypeIds.Contains(x.Asset.AssetTypeId)));
                }
            }

            if (leftOperandValue.Contains("IssueAssets.All.Id"))
            {
                if (_operator.ToUpper() == "IN")
                {
                    // The false All filters still require a linked asset, so tickets with none are
                    // left out of both the true and the false lists.
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetTypeIds.Contains(r.Asset.AssetTypeId)));
                }
                else if (_operator.ToUpper() == "NOT IN")
                {
                    q = q.Where(x => x.IssueRelationIssue.Any(r => r.AssetId.HasValue) && !x.IssueRelationIssue.Any(r => r.AssetId.HasValue && !assetTypeIds.Contains(r.Asset.AssetTypeId)));
                }
            }

            return q;
        }
    }
}
