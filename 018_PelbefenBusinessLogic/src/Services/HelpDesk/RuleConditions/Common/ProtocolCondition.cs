/*
 * Abstract base for protocol rule conditions. Its abstract filters work on protocol definition
 * entities, while its typed subject view casts to Asset.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class ProtocolCondition : SubjectCondition
    {
        /// <summary>
        /// Should narrow q to the protocol definitions for which the condition is true.
        /// </summary>
        public abstract IQueryable<ProtocolDefinitionEF> GetDataQueryOnTrue(IQueryable<ProtocolDefinitionEF> q);

        /// <summary>
        /// Counterpart of the true filter, for definitions where the condition is false.
        /// </summary>
        public abstract IQueryable<ProtocolDefinitionEF> GetDataQueryOnFalse(IQueryable<ProtocolDefinitionEF> q);

        /// <summary>
        /// Null unless the subject is an Asset.
        /// </summary>
        protected Asset? asset => subject as Asset;

        public ProtocolCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
