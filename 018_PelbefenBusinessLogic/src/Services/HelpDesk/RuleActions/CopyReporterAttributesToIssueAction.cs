/*
 * Copies attribute values from an issue's reporter onto the issue itself. The issue and its
 * reporter are each loaded with attribute definitions. For each configured pair, the issue's
 * values for the target attribute are replaced by copies of the reporter's values. All changes are
 * saved with a single edit and commit.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AttributePair
    {
        public Guid? PersonAttributeId { get; set; }
        public Guid? IssueAttributeId { get; set; }
    }

    public class CopyReporterAttributesToIssueActionParams
    {
        /// <summary>
        /// Each pair maps a reporter attribute to an issue attribute; the list must be non-null
        /// because DoActionAsync iterates it directly.
        /// </summary>
        public List<AttributePair> Attributes { get; set; }
    }

    public class CopyReporterAttributesToIssueAction : IssueAction, IRuleAction
    {
        private CopyReporterAttributesToIssueActionParams _params;

        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            return null;
        }

        public CopyReporterAttributesToIssueAction(Guid issueId, CopyReporterAttributesToIssueActionParams _params, DAOContext context) : base(issueId, context)
        {
            this._params = _params;
        }

        public async Task DoActionAsync()
        {
            var dataResult = await context.IssueRepository.GetAsync(
                issueId, new DataQuery()
                .AddWith("AttributeValues.Attribute")
            );

            var issue = dataResult.Data.FirstOrDefault();

            // A missing issue ends the action before anything is edited or committed.
            if (issue is null) return;

            // A null ReporterId is turned into the default Guid instead of being skipped; the null
            // check on the result is what stops the action when no person comes back.
            var personDataResult = await context.PersonDAORepository.GetAsync(issue.ReporterId.GetValueOrDefault(), new DataQuery()
                .AddWith("AttributeValues.Attribute"));  

            var person = personDataResult.Data.FirstOrDefault();

            if (person is null) return;

            foreach (var attributePair in _params.Attributes)
            {
                if (attributePair.IssueAttributeId.HasValue)
                {
                    // Pairs lacking either id, or whose person attribute has no value on the
                    // reporter, are skipped and leave the issue's existing values untouched.
                    if (attributePair.PersonAttributeId.HasValue && person.AttributeValues.Any(x => x.AttributeId == attributePair.PersonAttributeId))
                    {

                        var personAttributeValues = person.AttributeValues.Where(x => x.AttributeId == attributePair.PersonAttributeId);

                        // Remove issue attribute value
                        foreach (var issueAttributeValue in issue.AttributeValues.Where(x => x.AttributeId == attributePair.IssueAttributeId).ToList())
                        {
                            // The matches are copied with ToList first, because removing from
                            // issue.AttributeValues while enumerating it would throw.
                            issue.AttributeValues.Remove(issueAttributeValue);
                        }

                        // Copy person attribute values to issue attribute values
                        foreach (var personAttributeValue in personAttributeValues)
                        {
                            // Each person value becomes a new issue value with a fresh Id; for
                            // example, two reporter values for one attribute yield two issue
                            // values under the mapped IssueAttributeId.
                            IssueAttributeValue issueAttributeValue = new IssueAttributeValue()
                            {
                                Id = Guid.NewGuid(),
                                DralaDexId = context.DralaDexId,

                                BitValue = personAttributeValue.BitValue,
                                AttributeId = attributePair.IssueAttributeId.GetValueOrDefault(),
                                DataType = personAttributeValue.DataType,
                                DateTimeValue = personAttributeValue.DateTimeValue,
                                DictionaryValueId = personAttributeValue.DictionaryValueId,
                                NumericValue = personAttributeValue.NumericValue,
                                StringValue = personAttributeValue.StringValue
                            };
                            issue.AttributeValues.Add(issueAttributeValue);
                        }
                    }
                }
            }
            // Every pair is applied in memory first and then saved together.
            await context.IssueRepository.EditAsync(issue);
            await context.CommitAsync();
        }
    }
}
