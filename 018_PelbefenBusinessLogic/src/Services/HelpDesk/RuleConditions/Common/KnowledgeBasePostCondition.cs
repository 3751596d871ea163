/*
 * Abstract base for rule conditions on knowledge base posts. Its default filters evaluate the
 * condition for each post id and narrow the entity query to the ids with the wanted result.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class KnowledgeBasePostCondition : SubjectCondition
    {
        /// <summary>
        /// Loads all post ids from q. It passes them with a factory that creates a
        /// Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost holding only the Id, keeps the ids
        /// whose result is true, and filters q to them. Every id in q is read from the database
        /// before filtering.
        /// </summary>
        public virtual IQueryable<KnowledgeBasePostEF> GetDataQueryOnTrue(IQueryable<KnowledgeBasePostEF> q) { var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost { Id = id }, true); return q.Where(x => ids.Contains(x.Id)); }

		/// <summary>
		/// Identical to the true variant except that it keeps the ids whose result is false.
		/// </summary>
		public virtual IQueryable<KnowledgeBasePostEF> GetDataQueryOnFalse(IQueryable<KnowledgeBasePostEF> q) { var ids = SubjectIdsWithResult(q.Select(x => x.Id).ToList(), id => new Pelbefen.Domain.Entities.HelpDesk.KnowledgeBasePost { Id = id }, false); return q.Where(x => ids.Contains(x.Id)); }

		/// <summary>
		/// Null unless the subject is a KnowledgeBasePost.
		/// </summary>
		protected KnowledgeBasePost? post => subject as KnowledgeBasePost;

        public KnowledgeBasePostCondition(
            KnowledgeBasePost post,
            string _operator,
            string leftOperandValue) : base(post, _operator, leftOperandValue)
        {
        }
    }
}
