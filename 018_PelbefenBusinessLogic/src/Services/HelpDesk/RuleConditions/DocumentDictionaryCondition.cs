/*
 * Tests whether a document's values for one attribute overlap a configured list of values, both
 * for a single document and as a filter on document queries. The constructor reads the attribute's
 * data type once from the attribute definition repository, blocking on the result. That type picks
 * the path in every method: dictionary attributes are compared by value id and string attributes
 * by text. CheckConditionAsync loads the document's current values and compares them with
 * DictionaryValues, while the query methods build the same test over AttributeValues so the data
 * source evaluates it.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
  public class DocumentDictionaryCondition : DocumentCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        private DictionaryConditionParams _params;
        private Guid? leftOperandAttriuteId;
        private AttributeDataType attributeDataType;



        /// <summary>
        /// Holds the configured right-hand values as strings. For dictionary attributes each entry
        /// must parse as a Guid, because the query methods convert them with new Guid.
        /// </summary>
        public List<string> values { get; private set; }

        public DocumentDictionaryCondition(Document document,
          DictionaryConditionParams _params,
          DAOContext context) : base(document, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.context = context;
            values = _params.DictionaryValues;
            leftOperandAttriuteId = _params.LeftOperandAttriuteId;
            // LeftOperandAttriuteId must be set, since .Value throws InvalidOperationException
            // when it is null.
            attributeDataType = context.AttributeDefinitionDAORepository.GetAttributeDataType(leftOperandAttriuteId.Value).Result;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            List<string> values = null;

            // Dictionary value ids are turned into strings so that both data types can be compared
            // against the same string list.
            if (attributeDataType == AttributeDataType.DictionaryValue)
            {
                var values1 = await context.DocumentRepository.GetAttributeDictionaryValueIds(_params.LeftOperandAttriuteId.Value, document.Id);

                values = values1.Select(x => x.ToString()).ToList();
            }
            else if (attributeDataType == AttributeDataType.String)
            {
                var values1 = await context.DocumentRepository.GetAttributeStringValues(_params.LeftOperandAttriuteId.Value, document.Id);

                values = values1;
            }

            // IN is true when at least one configured value equals one of the document's values.
            // For example, configured {a,b} and document values {b,c} give true for IN and false
            // for NOT IN. Operator comparison here is case-sensitive.
            if (_operator == "IN")
            {

                return _params.DictionaryValues.Any(v => values.Any(x => x == v));
            }
            else if (_operator == "NOT IN")
            {
                return !_params.DictionaryValues.Any(v => values.Any(x => x == v));
            }

            return false;
        }

        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnTrue(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            if (attributeDataType == AttributeDataType.String)
            {
                if (_operator == "IN")
                {
                    // A document matches when any of its values for this attribute is in the list,
                    // so a document with no value for the attribute never matches IN.
                    q = q.Where(i => (i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && values.Contains(a.StringValue))));
                }
                else if (_operator == "NOT IN")
                {
                    q = q.Where(i => !(i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && values.Contains(a.StringValue))));
                }
            }
            else if (attributeDataType == AttributeDataType.DictionaryValue)
            {
                // The strings are converted to Guids before the expression is built so that
                // Contains can run against DictionaryValueId. A string that is not a Guid throws
                // FormatException here.
                List<Guid> valuesConverted = new List<Guid>();
                foreach (var val in values)
                {
                    valuesConverted.Add(new Guid(val));
                }

                if (_operator == "IN")
                {
                    q = q.Where(i => (i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && valuesConverted.Contains(a.DictionaryValueId.Value))));
                }
                else if (_operator == "NOT IN")
                {
                    q = q.Where(i => !(i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && valuesConverted.Contains(a.DictionaryValueId.Value))));
                }
            }

            return q;
        }
        /// <summary>
        /// Uses the same tests as GetDataQueryOnTrue with IN and NOT IN swapped. The query comes
        /// back unchanged for an attribute type other than String or DictionaryValue, or for an
        /// unknown operator.
        /// </summary>
        public override IQueryable<DataAccess.Entities.Models.DocumentEF> GetDataQueryOnFalse(IQueryable<DataAccess.Entities.Models.DocumentEF> q)
        {
            if (attributeDataType == AttributeDataType.String)
            {
                if (_operator == "IN")
                {
                    q = q.Where(i => !(i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && values.Contains(a.StringValue))));
                }
                else if (_operator == "NOT IN")
                {
                    q = q.Where(i => (i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && values.Contains(a.StringValue))));
                }
            }
            else if (attributeDataType == AttributeDataType.DictionaryValue)
            {
                List<Guid> valuesConverted = new List<Guid>();
                foreach (var val in values)
                {
                    valuesConverted.Add(new Guid(val));
                }
                if (_operator == "IN")
                {
                    q = q.Where(i => !(i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && valuesConverted.Contains(a.DictionaryValueId.Value))));
                }
                else if (_operator == "NOT IN")
                {
                    q = q.Where(i => (i.AttributeValues.Any(a => a.DefinitionId == leftOperandAttriuteId && valuesConverted.Contains(a.DictionaryValueId.Value))));
                }
            }
            return q;
        }
    }
}
