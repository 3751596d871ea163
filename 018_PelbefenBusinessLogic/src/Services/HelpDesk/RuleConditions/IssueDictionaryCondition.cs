/*
 * Tests whether an issue attribute, chosen by its definition id, holds any value from a configured
 * list, using the operators IN and NOT IN. The constructor looks up the attribute's data type
 * once. Without an attribute id or a known type, CheckConditionAsync returns false and both query
 * methods return an empty query. For dictionary attributes, the issue's selected dictionary value
 * ids are resolved to their texts and compared with the list, and the same test is written as
 * IssueEF filters. For string attributes, only the in-memory check runs, comparing the raw
 * strings.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
    using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.Domain.Entities.HelpDdesk;
    using Pelbefen.Shared;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    public class IssueDictionaryConditionParams : ConditionParams
    {
        /// <summary>
        /// Searched phrase
        /// </summary>
        public List<string> DictionaryValues { get; set; }

        /// <summary>
        /// Empty constructor
        /// </summary>
        public IssueDictionaryConditionParams() : base()
        {
        }

        /// <summary>
        /// Constructor base params condition
        /// </summary>
        /// <param name="c">Base condition</param>
        public IssueDictionaryConditionParams(ConditionParams c) : base(c)
        {
            // DictionaryValues comes from the JSON in RightOperandValue; for dictionary attributes
            // each entry is the display text of a value of the attribute's dictionary.
            IssueDictionaryConditionParams parsed = JsonConvert.DeserializeObject<IssueDictionaryConditionParams>(c.RightOperandValue);
            // If the JSON has no DictionaryValues property, this stays null, but the IN and NOT IN
            // checks below need a list.
            DictionaryValues = parsed.DictionaryValues;
        }
    }

    /// <summary>
    /// Issue condition
    /// </summary>
    public class IssueDictionaryCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Database context
        /// </summary>
        private readonly DAOContext context;

        /// <summary>
        /// The values to look for: display texts for dictionary attributes, raw strings for string
        /// attributes. They are compared exactly and case-sensitively.
        /// </summary>
        public List<string> values { get; private set; }
        /// <summary>
        /// Definition id of the attribute the condition reads. When it is null, the condition never
        /// matches.
        /// </summary>
        private Guid? leftOperandAttriuteId;

        /// <summary>
        /// Data type of that attribute, read once in the constructor. It is null when no id is set
        /// or the repository returns none.
        /// </summary>
        private AttributeDataType? attributeDataType;

        /// <summary>
        /// Constructor with params
        /// </summary>
        /// <param name="issue">Analysed issue</param>
        /// <param name="_params">Params</param>
        /// <param name="context">Database context</param>
        public IssueDictionaryCondition(Issue issue, IssueDictionaryConditionParams _params, DAOContext context)
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.values = _params.DictionaryValues;
            this.leftOperandAttriuteId = _params.LeftOperandAttriuteId;
            this.context = context;

            // The constructor blocks on the repository call with .Result, so it waits for the
            // database. Only the DictionaryValue and String types are handled later.
            if (this.leftOperandAttriuteId.HasValue)
                attributeDataType = this.context.AttributeDefinitionDAORepository.GetAttributeDataType(leftOperandAttriuteId.Value).Result;
        }

        /// <summary>
        /// Check condition
        /// </summary>
        public bool CheckCondition()
        {
            return this.CheckConditionAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Check condition
        /// </summary>
        public async Task<bool> CheckConditionAsync()
        {
            // An unknown type makes the condition false for both IN and NOT IN.
            if (attributeDataType == null)
                return false;

            if (leftOperandAttriuteId != null)
            {
                var id = issue.Id;

                if (attributeDataType == AttributeDataType.DictionaryValue)
                {
                    List<Guid?> dictionaryValueIds = null;
                    // Values already attached to the issue object for this attribute take
                    // precedence over the database, so values set on the object but not yet saved
                    // are the ones evaluated.
                    var dictionaryAttributeValueInIssue = this.issue.AttributeValues?.Where(a => a.AttributeId == leftOperandAttriuteId)?.ToList();
                    if (dictionaryAttributeValueInIssue != null && dictionaryAttributeValueInIssue.Count > 0)
                    {
                        dictionaryValueIds = dictionaryAttributeValueInIssue.Select(x => x.DictionaryValueId).ToList();
                    }
                    else if (id == Guid.Empty)
                    {
                        // An unsaved issue has nothing in the database to read, so it keeps to its
                        // in-memory values.
                        dictionaryValueIds = this.issue.AttributeValues?.Where(x => x.AttributeId == this.leftOperandAttriuteId.Value && x.DictionaryValueId.HasValue)?.Select(x => x.DictionaryValueId)?.ToList();
                    }
                    else
                    {
                        // A saved issue with no loaded values for this attribute reads the
                        // selected dictionary value ids from the repository.
                        dictionaryValueIds = await context.IssueRepository.GetDictionaryIdsAttributeValue(id, leftOperandAttriuteId.Value);
                    }

                    // An issue with no value for the attribute satisfies NOT IN and fails IN. For
                    // example, the list ["High"] and an empty attribute give true for NOT IN.
                    if (dictionaryValueIds == null || dictionaryValueIds.Count == 0)
                    {
                        if (_operator == "NOT IN")
                            return true;
                        else
                            return false;
                    }

                    // IN is true when at least one listed value is selected on the issue; NOT IN
                    // is true when none is. The listed values are display texts, compared with the
                    // texts of the issue's values. Operators are compared case-sensitively here, and
                    // any other operator gives false.
                    var issueValues = await context.DictionaryValueRepository.GetValues(dictionaryValueIds.Where(x => x.HasValue).Select(x => x.Value).ToList());
                    // For example, the list ["High","Urgent"] and issue texts ["Urgent"] give IN
                    // true and NOT IN false.
                    if (_operator == "IN")
                        //Pokud ani 1 nenajdu - false, kdyz najduu vsechny, vracim true
                        return this.values.Any(x => issueValues.Contains(x));
                    else if (_operator == "NOT IN")
                        return !this.values.Any(x => issueValues.Contains(x));
                }
                else if (attributeDataType == AttributeDataType.String)
                {
                    List<string> stringValues = null;
                    var strinAttributeValueInIssue = this.issue.AttributeValues?.Where(a => a.AttributeId == leftOperandAttriuteId)?.ToList();
                    if (strinAttributeValueInIssue != null && strinAttributeValueInIssue.Count > 0)
                    {
                        // Each value's StringValue is kept as it is, including null or empty ones
                        // found on the issue object.
                        stringValues = strinAttributeValueInIssue.Select(x => x.StringValue).ToList();
                    }
                    else if (id == Guid.Empty)
                    {
                        // For unsaved issues, null or empty strings are dropped.
                        stringValues = this.issue.AttributeValues?.Where(x => x.AttributeId == leftOperandAttriuteId.Value && !String.IsNullOrEmpty(x.StringValue))?.Select(x => x.StringValue)?.ToList();
                    }
                    else
                    {
                        stringValues = await context.IssueRepository.GetStringListAttributeValue(id, leftOperandAttriuteId.Value);
                    }

                    // The same empty-value rule applies as for dictionary values: NOT IN is true
                    // and IN is false.
                    if (stringValues == null || stringValues.Count == 0)
                    {
                        if (_operator == "NOT IN")
                            return true;
                        else
                            return false;
                    }

                    // Strings are compared whole and case-sensitively, so the list ["abc"] matches
                    // neither a stored "ABC" nor "abcd".
                    if (_operator == "IN")
                        //Pokud ani 1 nenajdu - false, kdyz najduu vsechny, vracim true
                        return this.values.Any(x => stringValues.Contains(x));
                    else if (_operator == "NOT IN")
                        return !this.values.Any(x => stringValues.Contains(x));
                }

            }
            // Reached when the attribute id is missing, the data type is another one, or the
            // operator is neither IN nor NOT IN.
            return false;
        }

        /// <summary>
        /// Finish query
        /// </summary>
        /// <param name="q">Query to finish</param>
        /// <returns>Finished query</returns>
        public override IQueryable<IssueEF> GetDataQueryOnTrue(IQueryable<IssueEF> q)
        {
            if (attributeDataType == null)
            {
                // A condition whose type cannot be resolved matches no rows, on the true side and
                // the false side alike.
                q = q.Where(x => false);
                return q;
            }

            if (attributeDataType == AttributeDataType.DictionaryValue)
            {
                // Compares the text of each dictionary value of the attribute with the list.
                // Issues without the attribute fail IN and pass NOT IN.
                if (_operator == "IN")
                    q = q.Where(i => i.AttributeValues.Any(a => a.DefinitionId == this.leftOperandAttriuteId && this.values.Contains(a.DictionaryValue.Value)));
                else if (_operator == "NOT IN")
                    q = q.Where(i => !i.AttributeValues.Any(a => a.DefinitionId == this.leftOperandAttriuteId && this.values.Contains(a.DictionaryValue.Value)));
            }

            // Other data types, including String, and other operators leave the query unfiltered.
            return q;
        }

        /// <summary>
        /// Finish query
        /// </summary>
        /// <param name="q">Query to finish</param>
        /// <returns>Finished query</returns>
        public override IQueryable<IssueEF> GetDataQueryOnFalse(IQueryable<IssueEF> q)
        {
            if (attributeDataType == null)
            {
                q = q.Where(x => false);
                return q;
            }

            if (attributeDataType == AttributeDataType.DictionaryValue)
            {
                // Swaps the two filters of GetDataQueryOnTrue, so for IN and NOT IN each issue
                // falls on exactly one side.
                if (_operator == "IN")
                    q = q.Where(i => !i.AttributeValues.Any(a => a.DefinitionId == this.leftOperandAttriuteId && this.values.Contains(a.DictionaryValue.Value)));
                else if (_operator == "NOT IN")
                    q = q.Where(i => i.AttributeValues.Any(a => a.DefinitionId == this.leftOperandAttriuteId && this.values.Contains(a.DictionaryValue.Value)));
            }

            return q;
        }
    }
}
