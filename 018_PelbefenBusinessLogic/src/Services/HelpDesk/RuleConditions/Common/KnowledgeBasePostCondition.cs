using Pelbefen.BusinessLogic.Services.HelpDesk.Models;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.ServiceDesk;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement.Attributes;
using Pelbefen.Domain.Entities.AssetManagement.Relations;
using Pelbefen.Domain.Entities.AssetManagement.Types;
using Pelbefen.Domain.Entities.AssetManagement.Types.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.CustomModel.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Notifications;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.EventSourcing;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    /// <summary>
    /// Base for knowledge base post conditions. Subclasses filter post rows for the true and false
    /// outcomes.
    /// </summary>
    public abstract class KnowledgeBasePostCondition : SubjectCondition
    {
        public abstract IQueryable<KnowledgeBasePostEF> GetDataQueryOnTrue(IQueryable<KnowledgeBasePostEF> q);

		public abstract IQueryable<KnowledgeBasePostEF> GetDataQueryOnFalse(IQueryable<KnowledgeBasePostEF> q);

		/// <summary>
		/// Null if no post was supplied. The constructor type stops other subjects.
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
