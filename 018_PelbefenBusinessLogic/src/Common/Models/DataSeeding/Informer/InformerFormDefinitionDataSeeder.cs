/*
 * Builds the default report form for incident issues from attribute definitions that it reads by
 * name and by system code. SeedDataAsync picks three texts by the context's UserLanguage and reads
 * the incident issue type id. It then adds a form definition, a condition linking that form to the
 * type, and thirteen form attributes in section 1, before one CommitAsync. Three local helpers
 * capture the context and stamp each record with a new Id and the context's DralaDexId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Informer
{
    public class InformerFormDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE are handled. For any other language all three texts keep
            // their initial values, and the form name, condition name and default subject use
            // those values.
            var language = context.UserLanguage;

            string transl1 = "";
            string transl2 = "";
            string transl3 = "";

                if(language == LanguageCode.EN_US)
                {
                    // transl1 names the form, transl2 names its condition, and transl3 becomes the
                    // subject's default value.
                    transl1 = "Anonymous report";
                    transl2 = "Ticket";
                    transl3 = "Infringement Conclusion";
                }
                else if (language == LanguageCode.PL_PL)
                {
                    transl1 = "Zgłoszenie anonimowe";
                    transl2 = "Zgłoszenie";
                    transl3 = "Wniosek dot.naruszeń prawa";
                }
                else if(language == LanguageCode.DE_DE)
                {
                    transl1 = "Anonymer Bericht";
                    transl2 = "Problem";
                    // The DE branch sets a German default subject.
                    transl3 = "Meldung von Rechtsverstößen";
                }

            // The result is nullable and is read through .Value below. The incident issue type
            // must therefore exist before this seeder runs, or an InvalidOperationException is
            // thrown.
            var incidentTypeId = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(IssueTypeCode.Incident);

            // The form is created before its condition because the condition stores the form's Id.
            FormDefinition anonymousIssueForm = CreateFormDefinition(transl1, 0, 0, 12);
            await context.FormDefinitionRepository.AddAsync(anonymousIssueForm);
            await context.FormDefinitionCondition.AddAsync(CreateFormDefinitionCondition(transl2, incidentTypeId!.Value, anonymousIssueForm.Id));

            // These lookups read definitions that must already have been committed. Subject and
            // Attachments are found by system code and the rest by the exact Name strings, for
            // example "IssueFirstName".
            AttributeDefinition IssueSubject = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueSubject);
            AttributeDefinition IssueFirstName = await context.AttributeDefinitionDAORepository.GetByName("IssueFirstName");
            AttributeDefinition IssueLastName = await context.AttributeDefinitionDAORepository.GetByName("IssueLastName");
            AttributeDefinition IssueJobTitle = await context.AttributeDefinitionDAORepository.GetByName("IssueJobTitle");
            AttributeDefinition IssueIncidentLocalization = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentLocalization");
            AttributeDefinition IssueIncidentDate = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentDate");
            AttributeDefinition IssueIncidentDescription = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentDescription");
            AttributeDefinition IssueIncidentPerson = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentPerson");
            AttributeDefinition IssueIncidentWitnesses = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentWitnesses");
            AttributeDefinition IssueIncidentEvidence = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentEvidence");
            AttributeDefinition IssueAttachments = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAttachments);
            AttributeDefinition IssueIncidentAgreement = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentAgreement");
            AttributeDefinition IssueIncidentAgreementInfo = await context.AttributeDefinitionDAORepository.GetByName("IssueIncidentAgreementInfo");

            // The subject's default is a JSON object built by interpolation, and the doubled
            // braces produce literal braces. With EN_US it becomes {"StringValue":"Infringement
            // Conclusion"}.
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueSubject, 0, 1, 0, $"{{\"StringValue\":\"{transl3}\"}}"));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueFirstName, 1, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueLastName, 2, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueJobTitle, 3, 1));
            // The fifth argument 1 marks the attribute as required on this form. Localization,
            // date, description and the statement are the only attributes set this way.
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentLocalization, 4, 1, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentDate, 5, 1, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentDescription, 6, 1, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentPerson, 7, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentWitnesses, 8, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentEvidence, 9, 1));
            // Layout order here runs from 0 to 12 and is separate from the definitions'
            // OrderIndex. For example, attachments is 10 here but 0 on its definition.
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueAttachments, 10, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentAgreement, 11, 1, 1));
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(anonymousIssueForm.Id, IssueIncidentAgreementInfo, 12, 1));

            // One commit persists the form, its condition and all thirteen attributes together.
            await context.CommitAsync();


            #region Helpers

            // Every form made here is marked Default and is open to both Agent and User.
            FormDefinition CreateFormDefinition(string name, int module, int businessObject, int type) => new FormDefinition()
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

            // Builds an IN condition on IssueType.Id. Its right operand is an
            // IssueTypeConditionParams serialized with Newtonsoft, whose IssueTypeIds list holds
            // just the given type id. FormDefinitionId ties the condition to the form.
            FormDefinitionCondition CreateFormDefinitionCondition(string name, Guid typeId, Guid formId) => new FormDefinitionCondition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                LeftOperandValue = $"IssueType.Id",
                Operator = "IN",
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueTypeConditionParams()
                {
                    IssueTypeIds = new List<Guid> { typeId }
                }),
                ConditionType = 13,
                FormDefinitionId = formId
            };

            // Label does not copy any text; it wraps the definition's translation key.
            // IssueSubject gives #{AttributeDefinition_Issue_IssueSubject_Label}, where the triple
            // braces produce one literal pair around the key. required defaults to 0 and
            // defaultValue to null, so only the subject gets a default.
            FormAttribute CreateFormAttribute(Guid formId, AttributeDefinition attribute, int layoutOrderIndex, int layoutSectionNumber, int required = 0, string? defaultValue = null) => new FormAttribute()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = $"#{{{attribute.Label.Key}}}",
                AttributeRequired = required,
                DefaultValue = defaultValue
            };
            #endregion
        }
    }
}
