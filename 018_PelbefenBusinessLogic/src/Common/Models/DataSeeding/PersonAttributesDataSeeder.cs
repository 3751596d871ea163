/*
 * Ensures five person attribute definitions exist, then builds a person form over them. Each
 * attribute follows the same steps: look it up by system code, and if it is absent create it with
 * AttributeDefinition.CreateSystem, add it, commit, and read it back by the same code. The
 * read-back values supply the Id and Label.Key that the form rows use at the end, so all five
 * lookups must yield a definition before the form is built. The form and its five FormAttribute
 * rows are saved by one final commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the five system person attributes and a person form that places them in order, in the
    /// tenant given by context.DralaDexId.
    /// </summary>
    public class PersonAttributesDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            #region Arguments

            // Picks the form label from the current user language; any language other than the
            // four listed falls to the default arm. Only the form uses this label, because the
            // attributes receive all four translations through CreateSystem.
            string person_form_label = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Person form",
                LanguageCode.PL_PL => "Formularz osoby",
                LanguageCode.DE_DE => "Personenformular",
                LanguageCode.ES_ES => "Formulario de persona",
                _ => ""
            };

            // Looking the attribute up by system code first means creation is skipped when it
            // already exists, so rerunning the seeder leaves existing definitions as they are.
            var attrPersonEmploymentEndDate = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonEmploymentEndDate);
            if (attrPersonEmploymentEndDate == null)
            {
                // The string arguments after the system code are a code name followed by Polish,
                // English, German and Spanish labels, and the four flags at the end are the same
                // for all five attributes in this file. The attributes belong to
                // MHModule.Structures, while the form below is created in MHModule.HelpDesk.
                var personEmploymentEndDate = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.Structures,
                    BusinessObjectType.Person, AttributeDataType.DateTime, AttributeControlType.Date, SystemAttributeCode.PersonEmploymentEndDate,
                    "PersonEmploymentEndDate", "Data końca zatrudnienia", "End of employment date", "Datum des Arbeitsendes", "Fecha de finalización del empleo",
                    false, true, true, false); 
                    
                await context.AttributeDefinitionDAORepository.AddAsync(personEmploymentEndDate);
                // Each new attribute is committed on its own before the re-read, so definitions
                // created earlier in this method stay saved even if a later step fails.
                await context.CommitAsync();
                // The re-read replaces the local null with the stored definition; the form rows
                // below dereference it, so a null here would fail at the first
                // FormAttribute.Create call that uses it.
                attrPersonEmploymentEndDate = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonEmploymentEndDate);
            }

            var attrPersonDeputies = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonDeputies);
            if (attrPersonDeputies == null)
            {
                // Deputies, contacts, organization and user login all use the Reference data type
                // with a Grid control, while only the employment end date is a Date field.
                var personDeputies = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.Structures,
                    BusinessObjectType.Person, AttributeDataType.Reference, AttributeControlType.Grid, SystemAttributeCode.PersonDeputies,
                    "PersonDeputies", "Zastępcy/Vice", "Deputies/Vice", "Stellvertreter/Vize", "Subdirectores/Vicepresidentes",
                    false, true, true, false);

                await context.AttributeDefinitionDAORepository.AddAsync(personDeputies);
                await context.CommitAsync();
                attrPersonDeputies = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonDeputies);
            }

            var attrPersonContacts = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonContacts);
            if (attrPersonContacts == null)
            {
                var personContacts = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.Structures,
                    BusinessObjectType.Person, AttributeDataType.Reference, AttributeControlType.Grid, SystemAttributeCode.PersonContacts,
                    "PersonContacts", "Kontakty", "Contacts", "Kontakte", "Contactos",
                    false, true, true, false);

                await context.AttributeDefinitionDAORepository.AddAsync(personContacts);
                await context.CommitAsync();
                attrPersonContacts = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonContacts);
            }

            var attrPersonOrganization = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonOrganizationPerson);
            if (attrPersonOrganization == null)
            {
                var personOrganization = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.Structures,
                    BusinessObjectType.Person, AttributeDataType.Reference, AttributeControlType.Grid, SystemAttributeCode.PersonOrganizationPerson,
                    "PersonOrganizationPerson", "Organizacja", "Organization", "Organisation", "Organización",
                    false, true, true, false);

                await context.AttributeDefinitionDAORepository.AddAsync(personOrganization);
                await context.CommitAsync();
                attrPersonOrganization = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonOrganizationPerson);
            }

            var attrPersonUserLogin = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonUserLogin);
            if (attrPersonUserLogin == null)
            {
                var personUserLogin = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.Structures,
                    BusinessObjectType.Person, AttributeDataType.Reference, AttributeControlType.Grid, SystemAttributeCode.PersonUserLogin,
                    "PersonUserLogin", "Login użytkownika", "User login", "Benutzeranmeldung", "Inicio de sesión de usuario",
                    false, true, true, false);

                await context.AttributeDefinitionDAORepository.AddAsync(personUserLogin);
                await context.CommitAsync();
                attrPersonUserLogin = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonUserLogin);
            }


            // Unlike the attributes, the form is not looked up before it is created, and the rows
            // below take formPerson.Id before any commit, so they rely on the Id the new object
            // carries after Create.
            var formPerson = FormDefinition.Create(context.DralaDexId, person_form_label,
                MHModule.HelpDesk, BusinessObjectType.Person, FormDefinitionType.Person, true, false, true, true);
            await context.FormDefinitionRepository.AddAsync(formPerson);

            // Positions run 0 to 4 in the order the attributes were ensured above, and the last
            // argument is 1 for every row; each row carries the attribute's label key, the form Id
            // and the attribute Id.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(context.DralaDexId,
                attrPersonEmploymentEndDate.Label.Key, formPerson.Id, attrPersonEmploymentEndDate.Id, 0, 1));
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(context.DralaDexId,
                attrPersonDeputies.Label.Key, formPerson.Id, attrPersonDeputies.Id, 1, 1));
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(context.DralaDexId,
                attrPersonContacts.Label.Key, formPerson.Id, attrPersonContacts.Id, 2, 1));
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(context.DralaDexId,
                attrPersonOrganization.Label.Key, formPerson.Id, attrPersonOrganization.Id, 3, 1));
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(context.DralaDexId,
                attrPersonUserLogin.Label.Key, formPerson.Id, attrPersonUserLogin.Id, 4, 1));


            // This is the only commit that covers the form and its rows, so nothing of the form is
            // saved before this call.
            await context.CommitAsync();

            #endregion
        }
    }
}
