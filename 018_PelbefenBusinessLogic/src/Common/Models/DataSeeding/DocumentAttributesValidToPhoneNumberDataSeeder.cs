/*
 * Builds four system attribute definitions for the CMDB module's business objects: three required
 * dates labelled Valid to 2, 3 and 4, and one required phone-number field, each with English,
 * Polish, German and Spanish labels. The definitions go to the context's attribute definition
 * repository one at a time and are then saved with a single commit on the same context.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentAttributesValidToPhoneNumberDataSeeder: IDataSeeder
{
    public async Task SeedDataAsync( DAOContext context )
    {
        // Every entry takes its dralaDexId from the passed context, so the definitions are tied to
        // whichever context the caller supplies. In each entry, name matches the text of the
        // system attribute code member.
        AttributeDefinition[] attributes =
        [
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.BusinessObject,
                dataType: AttributeDataType.DateTime,
                controlType: AttributeControlType.Date,
                systemAttributeCode: SystemAttributeCode.DocumentValidTo2,
                name: "DocumentValidTo2",
                labelEN: "Valid to 2",
                labelPL: "Ważny do 2",
                labelDE: "Gültig bis 2",
                labelES: "Válido hasta 2", 
                required: true),
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.BusinessObject,
                dataType: AttributeDataType.DateTime,
                controlType: AttributeControlType.Date,
                systemAttributeCode: SystemAttributeCode.DocumentValidTo3,
                name: "DocumentValidTo3",
                labelEN: "Valid to 3",
                labelPL: "Ważny do 3",
                labelDE: "Gültig bis 3",
                labelES: "Válido hasta 3", 
                required: true),
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.BusinessObject,
                dataType: AttributeDataType.DateTime,
                controlType: AttributeControlType.Date,
                systemAttributeCode: SystemAttributeCode.DocumentValidTo4,
                name: "DocumentValidTo4",
                labelEN: "Valid to 4",
                labelPL: "Ważny do 4",
                labelDE: "Gültig bis 4",
                labelES: "Válido hasta 4", 
                required: true),
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.BusinessObject,
                dataType: AttributeDataType.Numeric,
                controlType: AttributeControlType.SingleLineText,
                systemAttributeCode: SystemAttributeCode.DocumentPhoneNumber,
                name: "DocumentPhoneNumber",
                labelEN: "Phone number",
                labelPL: "Nr telefonu",
                labelDE: "Telefonnummer",
                labelES: "Número de teléfono", 
                required: true)
        ];

        foreach (AttributeDefinition attribute in attributes)
        {
            // Each AddAsync is awaited before the next one starts, so the repository receives the
            // adds in array order and never concurrently on the shared context.
            await context.AttributeDefinitionDAORepository.AddAsync( attribute );
        }

        // Runs once, after the loop has added all four definitions; if any AddAsync throws, this
        // line is not reached and no commit happens.
        await context.CommitAsync();
    }
}
