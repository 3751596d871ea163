/*
 * Builds one required system attribute definition for a document colour, stored as a numeric value
 * in a single-line text control and labelled in four languages. It adds the definition to the
 * attribute definition repository and commits the context.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentColorAttributeDataSeeder: IDataSeeder
{
    public async Task SeedDataAsync( DAOContext context )
    {
        AttributeDefinition attribute = AttributeDefinition.CreateSystem(
                dralaDexId: context.DralaDexId,
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.BusinessObject,
                dataType: AttributeDataType.Numeric,
                controlType: AttributeControlType.SingleLineText,
                systemAttributeCode: SystemAttributeCode.DocumentColor,
                name: "DocumentColor",
                labelEN: "Color",
                labelPL: "Kolor",
                labelDE: "Farbe",
                labelES: "Color", 
                required: true);
        
            await context.AttributeDefinitionDAORepository.AddAsync( attribute );

        // The commit runs only after AddAsync completes, so an exception from the add skips it.
        await context.CommitAsync();
    }
}
