using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the three extra document "valid to" date attributes and the document phone number
/// attribute as system attributes of the CMDB module, each named in English, Polish, German and
/// Spanish.
/// </summary>
public class DocumentAttributesValidToPhoneNumberDataSeeder: IDataSeeder
{
    public async Task SeedDataAsync( DAOContext context )
    {
        // All four definitions are built before anything is added, so a failure in CreateSystem
        // stops the seeder before the repository is touched. Every one is single-valued, required,
        // visible and editable.
        AttributeDefinition[] attributes =
        [
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                ModuleCode: MHModule.CMDB,
                BusinessObjectType: BusinessObjectType.BusinessObject,
                DataType: AttributeDataType.DateTime,
                ControlType: AttributeControlType.Date,
                systemAttributeCode: SystemAttributeCode.DocumentValidTo2,
                Name: "DocumentValidTo2",
                NameEN: "Valid to 2",
                NamePL: "Ważny do 2",
                NameDE: "Gültig bis 2",
                NameES: "Válido hasta 2",
                isMultiple: false, 
                isRequired: true,
                isVisible: true,
                isReadOnly: false ),
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                ModuleCode: MHModule.CMDB,
                BusinessObjectType: BusinessObjectType.BusinessObject,
                DataType: AttributeDataType.DateTime,
                ControlType: AttributeControlType.Date,
                systemAttributeCode: SystemAttributeCode.DocumentValidTo3,
                Name: "DocumentValidTo3",
                NameEN: "Valid to 3",
                NamePL: "Ważny do 3",
                NameDE: "Gültig bis 3",
                NameES: "Válido hasta 3",
                isMultiple: false, 
                isRequired: true,
                isVisible: true,
                isReadOnly: false ),
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                ModuleCode: MHModule.CMDB,
                BusinessObjectType: BusinessObjectType.BusinessObject,
                DataType: AttributeDataType.DateTime,
                ControlType: AttributeControlType.Date,
                systemAttributeCode: SystemAttributeCode.DocumentValidTo4,
                Name: "DocumentValidTo4",
                NameEN: "Valid to 4",
                NamePL: "Ważny do 4",
                NameDE: "Gültig bis 4",
                NameES: "Válido hasta 4",
                isMultiple: false, 
                isRequired: true,
                isVisible: true,
                isReadOnly: false ),
            AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                ModuleCode: MHModule.CMDB,
                BusinessObjectType: BusinessObjectType.BusinessObject,
                DataType: AttributeDataType.Numeric,
                ControlType: AttributeControlType.NumericTextBox,
                systemAttributeCode: SystemAttributeCode.DocumentPhoneNumber,
                Name: "DocumentPhoneNumber",
                NameEN: "Phone number",
                NamePL: "Nr telefonu",
                NameDE: "Telefonnummer",
                NameES: "Número de teléfono",
                isMultiple: false, 
                isRequired: true,
                isVisible: true,
                isReadOnly: false
            )
        ];

        // Each definition is added only once. Running the seeder a second time would add all four
        // again, since nothing here checks for existing rows.
        foreach (AttributeDefinition attribute in attributes)
        {
            await context.AttributeDefinitionDAORepository.AddAsync( attribute );
        }

        // One commit for all four attributes, so they reach the database together or, if the
        // commit fails, none of them is saved.
        await context.CommitAsync();
    }
}
