/*
 * Abstract base for rule conditions whose subject is an agent. It passes the subject, operator and
 * left operand to SubjectCondition unchanged, and adds a typed view of the subject plus a query
 * filter that each subclass must supply.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract class AgentCondition : SubjectCondition
    {
        public abstract IQueryable<AgentEF> GetDataQuery(IQueryable<AgentEF> q);

        /// <summary>
        /// Null when the subject is not an Agent, including when the subject is null.
        /// </summary>
        protected Agent? agent => subject as Agent;

        public AgentCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
