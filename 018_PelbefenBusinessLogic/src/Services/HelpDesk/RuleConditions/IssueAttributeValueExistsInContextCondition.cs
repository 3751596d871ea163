/*
 * Rule condition that checks whether an issue's value for a given attribute belongs to a known
 * person's contact; only the EXISTS operator with the PERSON EMAIL context type is evaluated. The
 * attribute definition decides where the value comes from: system attributes map to fields of the
 * in-memory issue, other attributes to the first stored string value in the repository. That value
 * is looked up as an email among contacts, and the condition holds once any matching contact is
 * linked to a person.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueAttributeValueExistsInContextConditionParams : ConditionParams
    {
        public string ContextType { get; set; }

        public IssueAttributeValueExistsInContextConditionParams() { }

        public IssueAttributeValueExistsInContextConditionParams(ConditionParams c) : base(c) 
        {
            // ContextType is read from the JSON in RightOperandValue, which is parsed into this
            // same params type.
            var p = JsonConvert.DeserializeObject<IssueAttributeValueExistsInContextConditionParams>(c.RightOperandValue);
            ContextType = p.ContextType;
        }
    }

    public class IssueAttributeValueExistsInContextCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        public Guid? LeftOperandAttributeId { get; set; }

        public string ContextType { get; set; }

        public IssueAttributeValueExistsInContextCondition(Issue issue, IssueAttributeValueExistsInContextConditionParams _params, DAOContext context) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.context = context;
            // The attribute id comes from the params' LeftOperandAttriuteId property; a null or
            // empty id makes the check return false at once.
            LeftOperandAttributeId = _params.LeftOperandAttriuteId;
            ContextType = _params.ContextType;
        }

        public bool CheckCondition()
        {
            return CheckConditionAsync().GetAwaiter().GetResult();
        }

        public async Task<bool> CheckConditionAsync()
        {
            if (LeftOperandAttributeId is null || LeftOperandAttributeId == Guid.Empty)
            {
                return false;
            }

            string stringAttrValues= String.Empty;
            var attributeDefinition = await context.AttributeDefinitionDAORepository.GetAsNoTranckingAsync(LeftOperandAttributeId.Value);

            // System attributes take their value from the issue object, so the in-memory subject,
            // description, reporter email, reporter phone number or number are what get checked;
            // any other system code leaves the value empty and the result false.
            if (attributeDefinition.SystemAttributeCode != null)
            {
                var issueAsNoTracking = await context.IssueRepository.GetIssueAsNoTracking(issue.Id);

                if(attributeDefinition.SystemAttributeCode ==SystemAttributeCode.IssueSubject)
                {
                    stringAttrValues = issue.Subject;
                }
                if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueDescription)
                {
                    stringAttrValues = issue.Description;
                }
                if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterEmail)
                {
                    stringAttrValues = issue.ReporterEmail;
                }
                if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueReporterPhoneNumber)
                {
                    stringAttrValues = issue.ReporterPhoneNumber;
                }
                if (attributeDefinition.SystemAttributeCode == SystemAttributeCode.IssueNumber)
                {
                    stringAttrValues = issue.Number;
                }
            }
            else
            {
                // Custom attributes are read from storage by issue id, and only the first of their
                // string values is used.
                var issueAttrValues = await context.IssueRepository.GetStringListAttributeValue(issue.Id, LeftOperandAttributeId.Value);
                stringAttrValues = issueAttrValues.FirstOrDefault();
            }


            // A null, empty or whitespace value cannot identify a contact, so the result is false.
            if (String.IsNullOrWhiteSpace(stringAttrValues))
            {
                return false;
            }

            if (_operator.Equals("EXISTS", StringComparison.InvariantCultureIgnoreCase)  && ContextType.Equals("PERSON EMAIL", StringComparison.InvariantCultureIgnoreCase))
            {
                var contactIds = await context.ContactRepository.GetContactIdsByEmail(stringAttrValues);

                foreach (var contactId in contactIds)
                {
                    var personIds = await context.PersonDAORepository.GetAllPersonIdsByContact(contactId);
                    if (personIds.Any())
                    {
                        return true;
                    }
                }
            }



            // Other operators or context types, or an email with no linked person, give false.
            return false;
        }
    }
}
