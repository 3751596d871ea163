/*
 * Creates the CI disabled system attribute for configuration items in the CMDB module, as a Bit
 * value shown with a check box group control and labeled in four languages, and saves it with one
 * add and one commit.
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

public class CIDisabledAttributeDefinitionDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds the CI disabled system attribute for a specified data access context.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The argument order matches the other attribute seeders: DralaDexId, module, business
        // object, data type, control type, system code, code name, then Polish, English, German
        // and Spanish labels.
        AttributeDefinition ciDisabledAttributeDefinition = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.ConfigurationItem,
                AttributeDataType.Bit,
                AttributeControlType.CheckBoxGroup,
                SystemAttributeCode.CIDisabled,
                "CIDisabled",
                "Nie aktywny",
                "Disabled",
                "Deaktiviert",
                "Desactivado"
            );

        // CommitAsync follows the add, so the new definition is persisted within the same call.
        await context.AttributeDefinitionDAORepository.AddAsync(ciDisabledAttributeDefinition);

        await context.CommitAsync();

    }
}
