/*
 * Builds the attribute definitions for an issue report form and stores them in one batch. A local
 * helper captures the context for its DralaDexId and makes each definition with a new Id and a
 * four-language system label. SeedDataAsync adds the sixteen definitions through
 * AttributeDefinitionDAORepository and then calls CommitAsync once. Five of the definitions carry
 * a SystemAttributeCode. One of them also gets ControlOptions set after it is created.
 */
using System;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Domain.Entities.Translations;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Informer
{
    /// <summary>
    /// Implements IDataSeeder and has no fields, so all the state it uses comes from the context
    /// passed to SeedDataAsync.
    /// </summary>
    public class InformerFormAttributesDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Builds every definition in memory first, then queues them and commits once at the end.
        /// The form seeder reads these definitions back by name and code.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The first three are Reference single selects with system codes and OrderIndex 0.
            // Passing true repeats the helper's default for availableForForm, and no call passes
            // false, so every definition here is AvailableForForm.
            AttributeDefinition IssueCategory = CreateAttributeDefinition("IssueCategory", "Kategoria", "Category", "Kategorie", "Categorías", AttributeDataType.Reference, SystemAttributeCode.IssueCategory, AttributeControlType.SingleSelect, 0, true);
            AttributeDefinition IssueStatus = CreateAttributeDefinition("IssueStatus", "Status", "Status", "Status", "Estado", AttributeDataType.Reference, SystemAttributeCode.IssueStatus, AttributeControlType.SingleSelect, 0, true);
            AttributeDefinition IssuePriority = CreateAttributeDefinition("IssuePriority", "Priorytet", "Priority", "Priorität", "Prioridad", AttributeDataType.Reference, SystemAttributeCode.IssuePriority, AttributeControlType.SingleSelect, 0, true);
            // IssueSubject keeps a system code but uses the helper's defaults for the last two
            // arguments, so its OrderIndex is 0.
            AttributeDefinition IssueSubject = CreateAttributeDefinition("IssueSubject", "Temat", "Topic", "Thema", "Asunto", AttributeDataType.String, SystemAttributeCode.IssueSubject, AttributeControlType.SingleLineText);

            // The free-form fields pass null for the code, so SystemAttributeCode stays unset, and
            // they take OrderIndex 1 to 11 in form order. The form seeder finds these by Name
            // rather than by code, so these name strings must stay in step with the lookups there.
            AttributeDefinition IssueFirstName = CreateAttributeDefinition("IssueFirstName", "Imię", "First name", "Vorname", "Nombre", AttributeDataType.String, null, AttributeControlType.SingleLineText, 1);
            AttributeDefinition IssueLastName = CreateAttributeDefinition("IssueLastName", "Nazwisko", "Last name", "Nachname", "Apellido", AttributeDataType.String, null, AttributeControlType.SingleLineText, 2);
            AttributeDefinition IssueJobTitle = CreateAttributeDefinition("IssueJobTitle", "Stanowisko lub funkcja", "Job title or function", "Berufsbezeichnung oder Funktion", "Puesto o función", AttributeDataType.String, null, AttributeControlType.SingleLineText, 3);
            AttributeDefinition IssueIncidentLocalization = CreateAttributeDefinition("IssueIncidentLocalization", "Miejsce zaistnienia przypadku naruszenia prawa lub miejsce pozyskania informacji o naruszeniach", "Place where the infringement occurred or where information about the infringement was obtained", "Ort, an dem die Zuwiderhandlung stattgefunden hat oder an dem Informationen über die Zuwiderhandlung erlangt wurden", "Lugar donde ocurrió la infracción legal o donde se obtuvo información sobre las infracciones", AttributeDataType.String, null, AttributeControlType.SingleLineText, 4);
            // Only this field uses the DateTime data type with the Date control.
            AttributeDefinition IssueIncidentDate = CreateAttributeDefinition("IssueIncidentDate", "Data zaistnienia przypadku naruszenia prawa lub data pozyskania informacji o naruszeniach", "The date on which the infringement occurred or the date the information on the infringement was obtained", "Das Datum, an dem die Zuwiderhandlung begangen wurde oder das Datum, an dem die Informationen über die Zuwiderhandlung erlangt wurden", "Fecha en que ocurrió la infracción legal o fecha en que se obtuvo información sobre las infracciones", AttributeDataType.DateTime, null, AttributeControlType.Date, 5);
            AttributeDefinition IssueIncidentDescription = CreateAttributeDefinition("IssueIncidentDescription", "Opis sytuacji lub okoliczności, które doprowadziły lub mogą doprowadzić do wystąpienia przypadków naruszeń prawa (należy wymienić wszystkie znane zdarzenia)", "Description of the situation or circumstances that have or may have led to the occurrence of violations of law (list all known events)", "Beschreibung der Situation oder Umstände, die zum Auftreten von Rechtsverstößen geführt haben oder geführt haben können (Liste aller bekannten Ereignisse)", "Descripción de la situación o de las circunstancias que llevaron o pueden llevar a la ocurrencia de infracciones legales (deben enumerarse todos los hechos conocidos)", AttributeDataType.String, null, AttributeControlType.MultiLineText, 6);
            AttributeDefinition IssueIncidentPerson = CreateAttributeDefinition("IssueIncidentPerson", "Wskazanie osoby, której dotyczy zgłoszenie", "Indication of the person concerned by the notification", "Angabe der von der Meldung betroffenen Person", "Indicación de la persona a la que se refiere la notificación", AttributeDataType.String, null, AttributeControlType.SingleLineText, 7);
            AttributeDefinition IssueIncidentWitnesses = CreateAttributeDefinition("IssueIncidentWitnesses", "Wskazanie ewentualnych świadków", "Indication of possible witnesses", "Angabe möglicher Zeugen", "Indicación de posibles testigos", AttributeDataType.String, null, AttributeControlType.MultiLineText, 8);
            AttributeDefinition IssueIncidentEvidence = CreateAttributeDefinition("IssueIncidentEvidence", "Wskazanie ewentualnych dowodów i informacji, jakimi dysponuje zgłaszający, które mogą okazać się pomocne w procesie rozpatrywania przypadków naruszenia prawa ujawnionych w zgłoszeniu", "Indication of possible evidence and information at the disposal of the applicant that may prove helpful in the process of considering cases of violation of the law disclosed in the notification", "Angabe möglicher Beweise und Informationen, die dem Antragsteller zur Verfügung stehen und sich bei der Prüfung von Fällen von Rechtsverstößen, die in der Meldung offengelegt werden, als hilfreich erweisen könnten", "Indicación de las posibles pruebas e información de que dispone la persona denunciante que puedan resultar útiles en el proceso de tramitación de los casos de infracción legal revelados en la notificación", AttributeDataType.String, null, AttributeControlType.MultiLineText, 9);
            // Attachments sits among the numbered fields but has OrderIndex 0 because, like the
            // first group, it is a coded Reference. The form seeder looks it up by its system
            // code, not by name.
            AttributeDefinition IssueAttachments = CreateAttributeDefinition("IssueAttachments", "Załączniki", "Attachments", "Anhänge", "Adjuntos", AttributeDataType.Reference, SystemAttributeCode.IssueAttachments, AttributeControlType.Upload, 0, true);
            // The statement is a Bit with a CheckBoxGroup control. The next definition shares that
            // control type and carries the declaration text in its ControlOptions.
            AttributeDefinition IssueIncidentAgreement = CreateAttributeDefinition("IssueIncidentAgreement", "Oświadczenie", "Statement", "Erklärung", "Declaración", AttributeDataType.Bit, null, AttributeControlType.CheckBoxGroup, 10);
            AttributeDefinition IssueIncidentAgreementInfo = CreateAttributeDefinition("IssueIncidentAgreementInfo", "", "", "", "", AttributeDataType.String, null, AttributeControlType.CheckBoxGroup, 11);

                // The value is raw JSON in a verbatim string, so each quote is doubled. Content
                // holds the Polish declaration as HTML with entities such as &oacute;, and the
                // remaining keys are set explicitly to null or false.
                IssueIncidentAgreementInfo.ControlOptions = @"{""Content"":""<p>Oświadczam, że dokonując niniejszego zgłoszenia:</p><ol><li>działam w dobrej wierze,</li><li>posiadam uzasadnione przekonanie, że zawarte w ujawnionej informacji zarzuty są prawdziwe,</li><li>nie dokonuję ujawnienia w celu osiągnięcia korzyści,</li><li>ujawnione informacje są zgodne ze stanem mojej wiedzy i ujawniłem wszystkie znane mi fakty i okoliczności dotyczące przedmiotu zgłoszenia,</li><li>znana jest mi obowiązująca w Urzędzie procedura zgłaszania przypadk&oacute;w naruszenia prawa oraz ochrony os&oacute;b dokonujących zgłoszeń.</li></ol>"",""MaxLength"":null,""MinLength"":null,""MaxCount"":null,""Icon"":null,""ItemsSideBySide"":false,""DecimalPoint"":null,""IsUppercase"":false,""IsLowercase"":false}";

            // Each AddAsync is awaited in turn, in the order the definitions were built. The add
            // order does not affect display order, which comes from the OrderIndex fixed at
            // creation.
            await context.AttributeDefinitionDAORepository.AddAsync(IssueCategory);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueStatus);
            await context.AttributeDefinitionDAORepository.AddAsync(IssuePriority);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueSubject);

            await context.AttributeDefinitionDAORepository.AddAsync(IssueFirstName);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueLastName);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueJobTitle);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentLocalization);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentDate);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentDescription);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentPerson);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentWitnesses);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentEvidence);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueAttachments);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentAgreement);
            await context.AttributeDefinitionDAORepository.AddAsync(IssueIncidentAgreementInfo);
            // A single commit at the end persists all sixteen additions together.
            await context.CommitAsync();

            // Reorders the labels for Translation.CreateSystem, which takes the key and then
            // English, Polish, German and Spanish, while callers pass Polish first. The key is
            // built from the name, so IssueSubject gets
            // AttributeDefinition_Issue_IssueSubject_Label, and the form seeder later wraps that
            // key as its label. Required and UserDefined are false, and Module and BusinessObject
            // are 0, for every definition. The required flag is set per form attribute instead.
            AttributeDefinition CreateAttributeDefinition(string name, string labelPl, string labelEn, string labelDe, string labelEs, AttributeDataType dataType, Guid? code, AttributeControlType controlType, int orderIndex = 0, bool availableForForm = true) => new AttributeDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DataType = dataType,
                Name = name,
                Label = Translation.CreateSystem("AttributeDefinition_Issue_" + name + "_Label", labelEn, labelPl, labelDe, labelEs),
                Required = false,
                UserDefined = false,
                Module = 0,
                BusinessObject = 0,
                SystemAttributeCode = code,
                ControlType = controlType,
                AvailableForForm = availableForForm,
                OrderIndex = orderIndex
            };
        }
    }
}
