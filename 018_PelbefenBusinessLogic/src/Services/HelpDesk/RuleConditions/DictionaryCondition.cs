/*
 * Decides whether one attribute of a subject entity holds any of a configured list of values,
 * under the "IN" or "NOT IN" operator. The constructor stores the values, the attribute id and the
 * data context, and CheckCondition blocks on CheckConditionAsync. For an issue, the attribute's
 * data type comes from the attribute definition repository. Its values come from the issue's
 * loaded attribute values, or from the issue repository when none are loaded and the issue has an
 * id. For issue relations, CI relations, documents and organizations, the data type and values
 * come from the entity's loaded attribute values.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    /// <summary>
    /// A rule condition that compares one attribute against a value list, for dictionary and string
    /// attributes only. Any other case makes CheckConditionAsync return false.
    /// </summary>
    public class  DictionaryCondition: SubjectCondition, ISubjectCondition
    {
        /// <summary>
        /// The right-hand values, kept as strings. For dictionary attributes each one is parsed
        /// with new Guid, so a string that is not a valid GUID throws FormatException when the
        /// check runs.
        /// </summary>
        public List<string> values { get; private set; }

        private readonly DAOContext context;

        /// <summary>
        /// When this is null, CheckConditionAsync returns false without looking at the subject.
        /// </summary>
        private Guid? leftOperandAttriuteId;
        public  DictionaryCondition(BaseModel subject, DictionaryConditionParams _params, DAOContext context)
        : base(subject, _params.Operator, _params.LeftOperandValue)
        {
            this.values = _params.DictionaryValues;

            this.leftOperandAttriuteId = _params.LeftOperandAttriuteId;
            this.context = context; 
        }


        public bool CheckCondition()
        {
            // Blocks the calling thread until the async check finishes. GetResult rethrows the
            // original exception, not an AggregateException.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            if (this.leftOperandAttriuteId.HasValue)
            {
                var subject = (object) this.subject;
                if (subject is Domain.Entities.HelpDdesk.Issue issue)
                {
                    var issueId = issue.Id;
                    // Issues are the only subjects whose data type is read from the repository;
                    // the other subjects read it from their first matching attribute value.
                    var attributeDataType = await this.context.AttributeDefinitionDAORepository.GetAttributeDataType(this.leftOperandAttriuteId.Value);
                    if (attributeDataType == AttributeDataType.DictionaryValue)
                    {
                        List<Guid?> dictionaryValueIds = null;
                        // Attribute values already loaded on the issue take priority over any
                        // repository lookup.
                        var attributeValues = issue.AttributeValues?.Where(a => a.AttributeId == this.leftOperandAttriuteId)?.ToList();
                        if (attributeValues != null && attributeValues.Count > 0)
                        {
                            dictionaryValueIds = attributeValues.Select(x => x.DictionaryValueId).ToList();
                        }
                        else if (issueId == default)
                        {
                            // Reached only when no matching value is loaded and the issue has the
                            // default id. Since the filter above found no match, this gives an
                            // empty list, or null when AttributeValues is null, so the check
                            // returns false.
                            dictionaryValueIds = issue.AttributeValues?.Where(x => x.AttributeId == this.leftOperandAttriuteId.Value && x.DictionaryValueId.HasValue).Select(x => x.DictionaryValueId).ToList();
                        }
                        else
                        {
                            // The issue has an id but no loaded values for this attribute, so the
                            // ids are read from storage.
                            dictionaryValueIds = await this.context.IssueRepository.GetDictionaryIdsAttributeValue(issueId, this.leftOperandAttriuteId.Value);
                        }

                        // An issue with no value for the attribute fails under both "IN" and "NOT
                        // IN".
                        if (dictionaryValueIds == null || dictionaryValueIds.Count == 0)
                            return false;


                        // The Select is lazy, so each string is parsed when Any enumerates it. A
                        // bad string throws only if enumeration reaches it.
                        var valuesGuid = this.values.Select(v => new Guid(v));
                        if (this._operator == "IN")
                        {
                            // Example: values ["A","B"] and issue ids [B] give true, and issue ids
                            // [C] give false. Null ids collected from loaded values never match.
                            return valuesGuid.Any(x => dictionaryValueIds.Contains(x));
                        }
                        else if(this._operator == "NOT IN")
                        {
                            return !valuesGuid.Any(x => dictionaryValueIds.Contains(x));
                        }
                        // Any operator other than "IN" or "NOT IN" fails.
                        return false;
                    }
                    else if (attributeDataType == AttributeDataType.String)
                    {
                        List<string> stringValues = null;
                        var attributeValues = issue.AttributeValues?.Where(a => a.AttributeId == this.leftOperandAttriuteId)?.ToList();
                        if (attributeValues != null && attributeValues.Count > 0)
                        {
                            // Loaded values are taken as they are, so null or empty StringValue
                            // entries can appear in this list.
                            stringValues = attributeValues.Select(x => x.StringValue).ToList();
                        }
                        else if (issueId == default)
                        {
                            stringValues = issue.AttributeValues?.Where(x => x.AttributeId == this.leftOperandAttriuteId.Value && !string.IsNullOrEmpty(x.StringValue)).Select(x => x.StringValue).ToList();
                        }
                        else
                        {
                            stringValues = await this.context.IssueRepository.GetStringListAttributeValue(issueId, this.leftOperandAttriuteId.Value);
                        }
                        if (stringValues == null || stringValues.Count == 0)
                            return false;

                        if (this._operator == "IN")
                        {
                            // Matching uses exact, case-sensitive string equality. Example: a
                            // configured "High" does not match a stored "high".
                            return this.values.Any(v => stringValues.Contains(v));
                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !this.values.Any(v =>  stringValues.Contains(v));
                        }
                        return false;
                    }
                } 
                else if (this.subject is IssueRelation issueRelation)
                {
                    // The Where is lazy and is enumerated again by each FirstOrDefault and Any
                    // call below. If no attribute value matches, FirstOrDefault is null, neither
                    // branch runs, and the method ends in the final return false.
                    var attribute = issueRelation.AttributeValues.Where(a => a.AttributeId == this.leftOperandAttriuteId);
                    if (attribute.FirstOrDefault()?.DataType == AttributeDataType.DictionaryValue)
                    {
                        var valuesGuid = this.values.Select(v => new Guid(v));
                        if (this._operator == "IN")
                        {
                            // True when any configured GUID equals the DictionaryValueId of any
                            // matching attribute value.
                            return valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));

                        }
                        else if (this._operator == "NOT IN")
                        {
                            // Only reached when a matching attribute value exists, so a missing
                            // attribute gives false, not true.
                            return !valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));
                        }
                    }
                    else if (attribute.FirstOrDefault()?.DataType == AttributeDataType.String)
                    {
                        if(this._operator == "IN")
                        {
                            return this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                    }
                } 
                else if (this.subject is CIRelation ciRelation)
                {
                    // Same evaluation as for issue relations, applied to the CI relation's
                    // attribute values.
                    var attribute = ciRelation.AttributeValues.Where(a => a.AttributeId == this.leftOperandAttriuteId);
                    if (attribute.FirstOrDefault()?.DataType == AttributeDataType.DictionaryValue)
                    {
                        var valuesGuid = this.values.Select(v => new Guid(v));
                        if (this._operator == "IN")
                        {
                            return valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));

                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));
                        }
                    }
                    else if (attribute.FirstOrDefault()?.DataType == AttributeDataType.String)
                    {
                        if (this._operator == "IN")
                        {
                            return this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                    }
                } 
                else if (this.subject is Document document)
                {
                    // Same evaluation as for issue relations, applied to the document's attribute
                    // values.
                    var attribute = document.AttributeValues.Where(a => a.AttributeId == this.leftOperandAttriuteId);
                    if (attribute.FirstOrDefault()?.DataType == AttributeDataType.DictionaryValue)
                    {
                        var valuesGuid = this.values.Select(v => new Guid(v));
                        if (this._operator == "IN")
                        {
                            return valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));

                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));
                        }
                    }
                    else if (attribute.FirstOrDefault()?.DataType == AttributeDataType.String)
                    {
                        if (this._operator == "IN")
                        {
                            return this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                    }
                } 
                else if (this.subject is Organization organization)
                {
                    // Same evaluation as for issue relations, applied to the organization's
                    // attribute values.
                    var attribute = organization.AttributeValues.Where(a => a.AttributeId == this.leftOperandAttriuteId);
                    if (attribute.FirstOrDefault()?.DataType == AttributeDataType.DictionaryValue)
                    {
                        var valuesGuid = this.values.Select(v => new Guid(v));
                        if (this._operator == "IN")
                        {
                            return valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));

                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !valuesGuid.Any(vc => attribute.Any(x => x.DictionaryValueId == vc));
                        }
                    }
                    else if (attribute.FirstOrDefault()?.DataType == AttributeDataType.String)
                    {
                        if (this._operator == "IN")
                        {
                            return this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                        else if (this._operator == "NOT IN")
                        {
                            return !this.values.Any(v => attribute.Any(x => x.StringValue == v));
                        }
                    }

                    
                }
            }
            // Reached when there is no attribute id, the subject is of another type, the data type
            // is neither dictionary nor string, or a non-issue subject has an unknown operator.
            return false;
        }


    }
}
