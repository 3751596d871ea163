/*
 * Root of all subject conditions. It stores the subject, the operator string and the left operand
 * that derived conditions read when they evaluate.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract partial class SubjectCondition
    {
        /// <summary>
        /// May be null: the user-based conditions pass null here because they evaluate the calling
        /// user rather than a subject.
        /// </summary>
        protected BaseModel? subject { get; private set; }
        /// <summary>
        /// Compared by exact, case-sensitive string equality in the derived checks, such as "IN" or
        /// "&gt;=".
        /// </summary>
        protected string? _operator { get; private set; }

        protected string? leftOperandValue { get; private set; }

        /// <summary>
        /// Stores the three arguments as given; the private setters keep them fixed outside this
        /// class.
        /// </summary>
        public SubjectCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue)
        {
            this.subject = subject;
            this._operator = _operator;
            this.leftOperandValue = leftOperandValue;
        }
    }
}
