/*
 * Creates the CI description system attribute for configuration items in the CMDB module, a string
 * edited as multi-line text with labels in four languages, then adds and commits it.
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

public class CIDescriptionAttributeDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds system data for the specified data access context.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {

        // After the code name "CIDescription", the labels follow in Polish, English, German,
        // Spanish order.
        AttributeDefinition ciDescriptionAttributeDefinition = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.CMDB,
            BusinessObjectType.ConfigurationItem,
            AttributeDataType.String,
            AttributeControlType.MultiLineText,
            SystemAttributeCode.CIDescription,
            "CIDescription",
            "Opis",
            "Description",
            "Beschreibung",
            "Descripción"
        );

        // The definition is added through the attribute definition repository and saved by the
        // CommitAsync that follows.
        await context.AttributeDefinitionDAORepository.AddAsync(ciDescriptionAttributeDefinition);
        await context.CommitAsync();
    }

}
