/*
 * Decides whether a knowledge base post's status is in, or not in, a configured list of status
 * ids, both for one post in memory and as filters over post queries. The parameter class reads
 * StatusIds from the JSON in RightOperandValue, and the condition copies them in its constructor.
 * Operators are compared case-insensitively through ToUpper. Any other operator makes the
 * single-post check false and leaves queries unfiltered.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using System.Linq.Dynamic.Core;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Parameters for the KnowledgeBasePostStatusCondition.
    /// This class holds additional parameters of the condition in form of a json string after deserialization.
    /// Can be used outside of the KnowledgeBasePostStatusCondition to get the parameters.
    /// </summary>
    public class KnowledgeBasePostStatusConditionParams : ConditionParams
    {
        public List<Guid> StatusIds { get; set; }

        public KnowledgeBasePostStatusConditionParams()
        {

        }

        public KnowledgeBasePostStatusConditionParams(ConditionParams c) : base(c)
        {
            // The whole JSON is read as this params type, but only StatusIds is kept. If the JSON
            // has no StatusIds key, the list stays null.
            var json = JsonConvert.DeserializeObject<KnowledgeBasePostStatusConditionParams>(c.RightOperandValue);
            StatusIds = json.StatusIds;
        }
    }

    /// <summary>
    /// This class provides the functionality to check if a KnowledgeBasePost complies with the KnowledgeBasePostStatusCondition.
    /// </summary>
    public class KnowledgeBasePostStatusCondition : KnowledgeBasePostCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public List<Guid> StatusIds { get; set; }

        public KnowledgeBasePostStatusCondition(KnowledgeBasePost post, KnowledgeBasePostStatusConditionParams _params, DAOContext context) : base(post, _params.Operator, _params.RightOperandValue)
        {
            this.context = context;
            this.StatusIds = _params.StatusIds;
        }

        public bool CheckCondition()
        {
            // Blocks until the async lookup finishes so the check can return a plain bool.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        private async Task<bool> CheckConditionAsync()
        {
            Guid? postStatusId = null;
            // An empty Id marks a post that is not yet stored, so its status is taken from the
            // object itself instead of the repository.
            if (post.Id == Guid.Empty)
            {
                postStatusId = post.PostStatusId;
            }
            else
            {
                postStatusId = await context.KnowledgeBasePostStatusRepository.GetPostStatusIdByPostId(post.Id);
            }

            if (_operator.ToUpper() == "IN")
            {
                // A post without a status matches neither operator, as in the data queries.
                return postStatusId.HasValue && StatusIds.Contains(postStatusId.Value);
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                return postStatusId.HasValue && !StatusIds.Contains(postStatusId.Value);
            }

            return false;
        }

        /// <summary>
        /// Inverse of the operator, but posts with a null PostStatusId are excluded here too. For
        /// IN {A}: status A goes to the true query, status B to this one, and no status to neither.
        /// </summary>
        public override IQueryable<KnowledgeBasePostEF> GetDataQueryOnFalse(IQueryable<KnowledgeBasePostEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(p => p.PostStatusId.HasValue && !StatusIds.Contains(p.PostStatusId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(p => p.PostStatusId.HasValue && StatusIds.Contains(p.PostStatusId.Value));
            }

            return q;
        }

        /// <summary>
        /// Same test as CheckConditionAsync in query form. Where is added onto q, so the caller's
        /// earlier filters remain.
        /// </summary>
        public override IQueryable<KnowledgeBasePostEF> GetDataQueryOnTrue(IQueryable<KnowledgeBasePostEF> q)
        {
            if (_operator.ToUpper() == "IN")
            {
                q = q.Where(p => p.PostStatusId.HasValue && StatusIds.Contains(p.PostStatusId.Value));
            }
            else if (_operator.ToUpper() == "NOT IN")
            {
                q = q.Where(p => p.PostStatusId.HasValue && !StatusIds.Contains(p.PostStatusId.Value));
            }

            return q;
        }
    }
}
