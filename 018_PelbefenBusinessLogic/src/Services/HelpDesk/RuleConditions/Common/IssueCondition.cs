using Pelbefen.BusinessLogic.Services.HelpDesk.Models;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement.Attributes;
using Pelbefen.Domain.Entities.AssetManagement.Relations;
using Pelbefen.Domain.Entities.AssetManagement.Types;
using Pelbefen.Domain.Entities.AssetManagement.Types.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.CustomModel.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Notifications;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Domain.EventSourcing;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    /// <summary>
    /// Base for issue conditions, with the query forms for the true and false outcomes.
    /// </summary>
    public abstract class IssueCondition : SubjectCondition
    {
        public abstract IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q);

		public abstract IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q);

		/// <summary>
		/// Null only when no issue was passed, since the constructor accepts only Issue.
		/// </summary>
		protected Issue? issue => subject as Issue;

        public IssueCondition(
            Issue issue, 
            string _operator, 
            string leftOperandValue) : base(issue, _operator, leftOperandValue)
        {
        }
    }
}
