/*
 * Adds three Structures attributes in one pass. The first is a fax number on contacts. The other
 * two belong to person employment: a start date with a date-time control, and notes with a
 * multi-line text control. All are built through AttributeDefinition.CreateSystem with named
 * flags, queued in array order and saved by one commit. No existence check runs first, so each run
 * queues all three.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionFaxNumberPersonEmploymentPersonNotesDataSeeder : IDataSeeder
    {
        /// <summary>
        /// PersonNotes is registered on BusinessObjectType.PersonEmployment, the same object as the
        /// start date, and not on Contact.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The fax number field is created as unique; all three are shown on forms and not user defined.
            var attributes = new AttributeDefinition[]
            {
                // ContactFaxNumber
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.Structures,
                    BusinessObjectType.Contact,
                    AttributeDataType.String,
                    AttributeControlType.SingleLineText,
                    SystemAttributeCode.ContactFaxNumber,
                    "ContactFaxNumber",
                    "Fax",
                    "Fax number",
                    "Faxnummer",
                    "Número de fax",
                    required: false,
                    unique: true,
                    awaiableForForm: true),

                // PersonEmploymentStartDate
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.Structures,
                    BusinessObjectType.PersonEmployment,
                    AttributeDataType.DateTime,
                    AttributeControlType.DateTime,
                    SystemAttributeCode.PersonEmploymentStartDate,
                    "PersonEmploymentStartDate",
                    "Data początku zatrudnienia",
                    "Employment start date",
                    "Datum des Beschäftigungsbeginns",
                    "Fecha de inicio de empleo",
                    required: false,
                    unique: false,
                    awaiableForForm: true),

                // PersonNotes
                AttributeDefinition.CreateSystem(
                    context.DralaDexId,
                    MHModule.Structures,
                    BusinessObjectType.PersonEmployment,
                    AttributeDataType.String,
                    AttributeControlType.MultiLineText,
                    SystemAttributeCode.PersonNotes,
                    "PersonNotes",
                    "Uwagi",
                    "Person notes",
                    "Personennotizen",
                    "Notas de la persona",
                    required: false,
                    unique: false,
                    awaiableForForm: true),
            };

            // Adds follow the array order: fax, start date, notes.
            foreach (var attribute in attributes)
                await context.AttributeDefinitionDAORepository.AddAsync(attribute);

            // The single commit writes all three queued definitions.
            await context.CommitAsync();
        }
    }
}
