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
    /// Base for asset conditions. Subclasses supply both the matching and non-matching query forms.
    /// </summary>
    public abstract class AssetCondition : SubjectCondition
    {
        public abstract IQueryable<AssetEF> GetDataQueryOnTrue(IQueryable<AssetEF> q);

		/// <summary>
		/// The complement of GetDataQueryOnTrue, applied when the condition is expected to be
		/// false.
		/// </summary>
		public abstract IQueryable<AssetEF> GetDataQueryOnFalse(IQueryable<AssetEF> q);

		/// <summary>
		/// Null if the subject is not an Asset.
		/// </summary>
		protected Asset? asset => subject as Asset;

        public AssetCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
