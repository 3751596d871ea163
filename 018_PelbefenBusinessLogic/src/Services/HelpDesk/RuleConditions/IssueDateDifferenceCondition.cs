/*
 * Decides whether the difference between two dates of one help-desk issue meets a threshold.
 * CheckConditionAsync uses the issue as given, or its stored copy with attribute values when it
 * has an id and a context. It then lets DateDifferenceEvaluator ask GetDate for each attribute's
 * date. GetDate reads the issue's own date fields for known system attribute codes and takes any
 * other date from the attribute values.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Compares the difference between two dates of the issue (a date field, a date attribute or
    /// now) with a threshold. A saved issue is read from the database, a new one is taken as given.
    /// </summary>
    public class IssueDateDifferenceCondition : IssueCondition, ISubjectCondition
    {
        private readonly List<AttributeDefinition> attributes;
        private readonly DateDifferenceConditionParams _params;
        private readonly DAOContext context;

        public IssueDateDifferenceCondition(Issue issue, List<AttributeDefinition> attributes, DateDifferenceConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            // A null list becomes empty, so every id is then read from the attribute values.
            this.attributes = attributes ?? new List<AttributeDefinition>();
            this._params = _params;
            this.context = context;
        }

        public bool CheckCondition()
        {
            // Blocks until the async check completes; a repository exception surfaces here as
            // thrown.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            if (issue == null)
            {
                return false;
            }

            Issue subjectIssue = issue;
            // A new issue (empty id) or a missing context keeps the given object, so its unsaved
            // field values count. A saved issue is reloaded so that fields and values come from
            // the database, and the given issue stays if no record is found.
            if (issue.Id != Guid.Empty && context != null)
            {
                var stored = (await context.IssueRepository.GetAsync(issue.Id, new DataQuery().AddWith(nameof(Issue.AttributeValues)))).Data?.FirstOrDefault();
                if (stored != null)
                {
                    subjectIssue = stored;
                }
            }

            return DateDifferenceEvaluator.Evaluate(_params, attributeId => GetDate(subjectIssue, attributeId));
        }

        private DateTime? GetDate(Issue subjectIssue, Guid attributeId)
        {
            // An id not in the list gives a null code and skips the field mapping.
            var code = attributes.FirstOrDefault(x => x.Id == attributeId)?.SystemAttributeCode;
            // A matching code returns its field even when it is null, without falling back to
            // attribute values, so the condition is then false. Any other code falls through to
            // the lookup below.
            if (code.HasValue)
            {
                if (code == SystemAttributeCode.IssueCreatedDate) return subjectIssue.CreatedDate;
                if (code == SystemAttributeCode.IssueDueDate) return subjectIssue.DueDate;
                if (code == SystemAttributeCode.IssueDueDateSLA) return subjectIssue.DueDateSLA;
                if (code == SystemAttributeCode.IssueSuspendedToDate) return subjectIssue.SuspendedToDate;
                if (code == SystemAttributeCode.IssueClosedDate) return subjectIssue.ClosedDate;
                if (code == SystemAttributeCode.IssueCanceledDate) return subjectIssue.CanceledDate;
                if (code == SystemAttributeCode.IssueLastCommentDate) return subjectIssue.LastCommentDate;
                if (code == SystemAttributeCode.IssueReservationDate) return subjectIssue.IssueReservationDate;
            }

            // Null when no value is stored for this attribute.
            return subjectIssue.AttributeValues?.FirstOrDefault(x => x.AttributeId == attributeId)?.DateTimeValue;
        }
    }
}
