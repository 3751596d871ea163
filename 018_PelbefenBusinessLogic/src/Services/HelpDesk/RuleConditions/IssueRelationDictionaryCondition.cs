/*
 * Evaluates a rule clause on an issue's relation attributes against a list of configured values.
 * The params read DictionaryValues from the right-operand JSON. The condition first checks that
 * the issue has any relation attributes, then reads the attribute's data type and picks an "any
 * value" or "all values" comparison from the left operand text. Dictionary attributes have their
 * texts translated into dictionary value ids before querying, while string attributes are queried
 * with the texts as they are. All matching is done by the two IssueRepository methods, and this
 * class only chooses which one to call and whether to negate its answer.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System.Linq;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// Dictionary values arrive as strings in the right operand JSON; for dictionary attributes
    /// each is the display text of a value of the attribute's dictionary.
    /// </summary>
    public class IssueRelationDictionaryConditionParams : ConditionParams
    {
        public List<string> DictionaryValues { get; set; }

        public IssueRelationDictionaryConditionParams()
        {
        }

        public IssueRelationDictionaryConditionParams(ConditionParams c) : base(c)
        {
            IssueRelationDictionaryConditionParams _p = Newtonsoft.Json.JsonConvert.
                DeserializeObject<IssueRelationDictionaryConditionParams>(c.RightOperandValue);

            // Only the value list is taken from the deserialised object; JSON without it leaves
            // DictionaryValues null.
            this.DictionaryValues = _p.DictionaryValues;
        }
    }

    public class IssueRelationDictionaryCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        /// <summary>
        /// The whole params object is kept so the attribute id and value list are read at check
        /// time.
        /// </summary>
        protected IssueRelationDictionaryConditionParams _params { get; private set; }

        public IssueRelationDictionaryCondition(Issue issue, IssueRelationDictionaryConditionParams _params, DAOContext context) : 
            base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            this._params = _params;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            // Starts false, so an unmatched operator, data type or left operand text returns
            // false.
            bool result = false;
            // Without relation attributes the clause is false for both IN and NOT IN.
            bool relationAttributesPresent = await this.context.IssueRepository.AnyRelationAttributes(this.issue.Id);
            if (!relationAttributesPresent)
                return result;

            // The attribute id must be set; calling .Value on an empty Guid? throws
            // InvalidOperationException.
            Guid attributeId = _params.LeftOperandAttriuteId.Value;
            List<string> values = this._params.DictionaryValues;

            if (this.leftOperandValue.Contains("AnyValue"))
            {
                AttributeDataType attributeDataType = await this.context.AttributeDefinitionDAORepository.GetAttributeDataType(_params.LeftOperandAttriuteId.Value);

                // Dictionaries compare by Guid, so the configured texts are turned into the ids of
                // the attribute's dictionary values that carry them.
                if (attributeDataType == AttributeDataType.DictionaryValue)
                {
                    // Takes the first definition returned for the attribute. It must exist and
                    // carry a dictionary definition id, otherwise this line throws.
                    var dictionaryDefinitionId = (await this.context.AttributeDefinitionDAORepository.GetAsync(attributeId)).Data.FirstOrDefault().DictionaryDefinitionId.Value;
                    // Texts with no matching dictionary value are dropped. For example, texts
                    // {"High","Unknown"} where only "High" exists become a single id. Matching is
                    // exact string equality through List.Contains.
                    List<Guid> _values = (await this.context.DictionaryValueRepository.GetByDictionaryDefinitionId(dictionaryDefinitionId)).Where(v => values.Contains(v.Value)).Select(v => v.Id).ToList();
                    // Operators are compared exactly here, without ToUpper, so a lower-case "in"
                    // matches neither branch and the result stays false.
                    if (this._operator == "IN")
                    {
                        // IN takes the repository answer as is and NOT IN negates the same call,
                        // so for one issue the two operators always disagree once the early return
                        // is passed.
                        result = await this.context.IssueRepository.
                        AnyRelationAttributeValues(this.issue.Id, attributeId, _values);
                    }
                    else if (this._operator == "NOT IN")
                    {
                        result = !await this.context.IssueRepository.
                        AnyRelationAttributeValues(this.issue.Id, attributeId, _values);
                    }
                }
                else if (attributeDataType == AttributeDataType.String)
                {
                    // String attributes skip the dictionary lookup and pass the configured texts
                    // unchanged.
                    if (this._operator == "IN")
                    {
                        result = await this.context.IssueRepository.
                        AnyRelationAttributeValues(this.issue.Id, attributeId, values);
                    }
                    else if (this._operator == "NOT IN")
                    {
                        result = !await this.context.IssueRepository.
                        AnyRelationAttributeValues(this.issue.Id, attributeId, values);
                    }
                }
            }
            else if (this.leftOperandValue.Contains("AllValues"))
            {
                AttributeDataType attributeDataType = await this.context.AttributeDefinitionDAORepository.GetAttributeDataType(_params.LeftOperandAttriuteId.Value);

                if (attributeDataType == AttributeDataType.DictionaryValue)
                {
                    var dictionaryDefinitionId = (await this.context.AttributeDefinitionDAORepository.GetAsync(attributeId)).Data.FirstOrDefault().DictionaryDefinitionId.Value;
                    List<Guid> _values = (await this.context.DictionaryValueRepository.GetByDictionaryDefinitionId(dictionaryDefinitionId)).Where(v => values.Contains(v.Value)).Select(v => v.Id).ToList();
                    if (this._operator == "IN")
                    {
                        // Under AllValues the roles flip: IN is the negation of
                        // AnyRelationAttributeValuesWithDifferentValue and NOT IN takes it as is.
                        // The string branch below repeats this pattern with the raw texts.
                        result = !await this.context.IssueRepository.
                        AnyRelationAttributeValuesWithDifferentValue(this.issue.Id, attributeId, _values);
                    }
                    else if (this._operator == "NOT IN")
                    {
                        result = await this.context.IssueRepository.
                        AnyRelationAttributeValuesWithDifferentValue(this.issue.Id, attributeId, _values);
                    }
                }
                else if (attributeDataType == AttributeDataType.String)
                {
                    if (this._operator == "IN")
                    {
                        result = !await this.context.IssueRepository.
                        AnyRelationAttributeValuesWithDifferentValue(this.issue.Id, attributeId, values);
                    }
                    else if (this._operator == "NOT IN")
                    {
                        result = await this.context.IssueRepository.
                        AnyRelationAttributeValuesWithDifferentValue(this.issue.Id, attributeId, values);
                    }
                }
            }

            return result;
        }
    }
}
