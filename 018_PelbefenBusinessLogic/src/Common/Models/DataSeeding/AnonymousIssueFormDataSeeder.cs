/*
 * Seeds a help desk form for anonymous issues, then commits once. The seeded data is a form
 * definition, a condition that ties the form to the incident issue type, and two form fields for
 * issue subject and description. The form and condition names follow the context's user language
 * (English, Polish or German); for any other language they stay empty. Each factory stamps a new
 * Guid and the context's DralaDexId. The form's Id is assigned when the form object is built, so
 * the condition and both fields can reference it before anything is persisted.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnonymousIssueFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            LanguageCode userLanguage = context.UserLanguage;
            LanguageCode EN = LanguageCode.EN_US;
            LanguageCode PL = LanguageCode.PL_PL;
            LanguageCode DE = LanguageCode.DE_DE;

            // transl1 names the form definition and transl2 names its condition.
            string transl1 = "";
            string transl2 = "";
            if (userLanguage == EN)
            {
                transl1 = "Anonymous ticket";
                transl2 = "Ticket";
            }
            else if (userLanguage == PL)
            {
                transl1 = "Zgłoszenie anonimowe";
                transl2 = "Zgłoszenie";
            }
            else if (userLanguage == DE)
            {
                transl1 = "Anonymer Problem";
                transl2 = "Problem";
            }

            // Loads every issue type and keeps the first whose SystemTypeCode is Incident. Its Id
            // becomes the only entry in the condition's issue-type list.
            var issueTypeIncident = (await context.IssueTypeRepository.GetAllAsync()).Data.FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Incident);
            // The module, business object and form type enums are cast to int because the factory
            // stores them as plain ints.
            var formAnonymousIssue = CreateFormDefinition(transl1, (int)Pelbefen.Shared.Common.MHModule.HelpDesk, (int)Pelbefen.Shared.Common.BusinessObjectType.Issue, (int)Pelbefen.Shared.FormDefinitionType.AnonymousIssue, context);
            // The condition points at the form through formAnonymousIssue.Id, which
            // CreateFormDefinition has already set.
            await context.FormDefinitionCondition.AddAsync(CreateFormDefinitionCondition(transl2, issueTypeIncident.Id, formAnonymousIssue.Id, context));
            await context.FormDefinitionRepository.AddAsync(formAnonymousIssue);

            var issueSubject = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueSubject);
            var issueDescription = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueDescription);
            // Both fields sit in layout section 1, with subject at order index 0 and description
            // at 1, so subject comes first.
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formAnonymousIssue.Id, issueSubject, 0, 1, context));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formAnonymousIssue.Id, issueDescription, 1, 1, context));

            await context.CommitAsync();
        }

        /// <summary>
        /// Builds the form with its Default, Agent and User flags all set to true.
        /// </summary>
        static FormDefinition CreateFormDefinition(string name, int module, int businessObject, int type, DAOContext context)
        {
            return new FormDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Default = true,
                Module = module,
                BusinessObject = businessObject,
                Type = type,
                Agent = true,
                User = true
            };

        }

        /// <summary>
        /// Builds the rule "IssueType.Id IN &lt;json&gt;". The right operand is the JSON of an
        /// IssueTypeConditionParams holding a one-element list, so for a single incident type Id
        /// the list contains just that Guid. ConditionType is passed as the fixed value 13.
        /// </summary>
        static FormDefinitionCondition CreateFormDefinitionCondition(string name, Guid typeId, Guid formId, DAOContext context)
        {
            return new FormDefinitionCondition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                LeftOperandValue = "IssueType.Id",
                Operator = "IN",
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueTypeConditionParams
                {
                    IssueTypeIds = new List<Guid> {typeId}
                }),
                ConditionType = 13,
                FormDefinitionId = formId
            };
        }

        /// <summary>
        /// Label wraps the attribute's label key, so for key K the interpolation yields "#{K}",
        /// because doubled braces escape to literal braces. AttributeRequired is 0 only when
        /// Required is exactly false and 1 otherwise. DefaultValue is null unless passed, and
        /// neither call passes it.
        /// </summary>
        static FormAttribute CreateFormAttribute(Guid formId, AttributeDefinition attribute, int layoutOrderIndex, int layoutSectionNumber, DAOContext context, string? defaultValue = null)
        {
            return new FormAttribute
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = $"#{{{attribute.Label.Key}}}",
                AttributeRequired = attribute.Required != false ? 1 : 0,
                DefaultValue = defaultValue
            };

        }
    }
}
