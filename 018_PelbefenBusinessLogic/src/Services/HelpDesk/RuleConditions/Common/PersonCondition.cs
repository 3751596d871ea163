/*
 * Abstract base for rule conditions on people. It accepts any BaseModel as the subject and offers
 * a Person view that is null when the subject is of another type.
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
    public abstract class PersonCondition : SubjectCondition
    {
        /// <summary>
        /// Null unless the subject is a Person.
        /// </summary>
        protected Person? person => subject as Person;

        public PersonCondition(
            BaseModel subject,
            string _operator,
            string leftOperandValue) : base(subject, _operator, leftOperandValue)
        {
        }
    }
}
