/*
 * Creates the CI location structure system attribute for configuration items in the CMDB module,
 * stored as Json and edited through a SubForm control, then adds and commits it in one call.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CILocationStructureAttributeDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds the CI location structure system attribute for the specified context.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Pairs the Json data type with the SubForm control; after the code name
        // "CILocationStructure", the labels follow in Polish, English, German, Spanish order.
        AttributeDefinition ciDescriptionAttributeDefinition = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.CMDB,
            BusinessObjectType.ConfigurationItem,
            AttributeDataType.Json,
            AttributeControlType.SubForm,
            SystemAttributeCode.CILocationStructure,
            "CILocationStructure",
            "Struktura lokalizacyjna",
            "Location structure",
            "Standortstruktur",
            "Estructura de ubicación");

        // The add is followed directly by CommitAsync.
        await context.AttributeDefinitionDAORepository.AddAsync(ciDescriptionAttributeDefinition);
        await context.CommitAsync();
    }
}
