/*
 * Tests whether a person tied to an issue is absent. The params object reads a selector from the
 * right-operand JSON. The condition maps that selector to one IssueRepository lookup (author,
 * reporter or last assigned person), then asks the person repository whether that person is
 * present. The result is true only when a person id was found and IsPresent answers false.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueRelatedPersonIsAbsentConditionParams : ConditionParams
    {
        /// <summary>
        /// Id of the Person related with Issue in context (Issue author, reporter or last assigned person).
        /// If 0 - Issue author;
        /// If 1 - Issue reporter;
        /// If 2 - Issue last assigned person.
        /// </summary>
        public int PersonRelatedWithIssueInContext { get; set; }
        public IssueRelatedPersonIsAbsentConditionParams()
        {
        }

        public IssueRelatedPersonIsAbsentConditionParams(ConditionParams c) : base(c)
        {
            // The right operand is itself JSON, and only the selector is taken from the
            // deserialised object.
            IssueRelatedPersonIsAbsentConditionParams _p = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueRelatedPersonIsAbsentConditionParams>(c.RightOperandValue);

            this.PersonRelatedWithIssueInContext = _p.PersonRelatedWithIssueInContext;
        }
    }
    public class IssueRelatedPersonIsAbsentCondition : IssueCondition, ISubjectCondition
    {
        private IssueRelatedPersonIsAbsentConditionParams _params;
        private DAOContext _context;

        public IssueRelatedPersonIsAbsentCondition(Issue issue, IssueRelatedPersonIsAbsentConditionParams @params, DAOContext context) : base(issue, @params.Operator, @params.LeftOperandValue)
        {
            // The whole params object is kept because the selector is read at check time rather
            // than copied into a field.
            _params = @params;
            _context = context;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            var personId = default(Guid?);
            // A selector that matches none of the three enum values leaves personId null, which
            // makes the check false.
            if (this._params.PersonRelatedWithIssueInContext == (int)Issue.ConditionPersonRelatedWithIssue.Author) 
                personId = await _context.IssueRepository.GetIssueAuthorId(this.issue.Id);
            else if (this._params.PersonRelatedWithIssueInContext == (int)Issue.ConditionPersonRelatedWithIssue.Reporter) 
                personId = await _context.IssueRepository.GetIssueReporterId(this.issue.Id);
            else if (this._params.PersonRelatedWithIssueInContext == (int)Issue.ConditionPersonRelatedWithIssue.LastAssignedPerson) 
                personId = await _context.IssueRepository.GetLastAssignedPersonId(this.issue.Id);

            // Short-circuits, so the presence query runs only when a person id was found.
            return personId.HasValue 
                && !await _context.PersonDAORepository.IsPresent(personId.Value);
        }
    }
}
