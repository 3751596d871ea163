/*
 * Adds the CI deployment date system attribute for configuration items in the CMDB module, as a
 * DateTime value edited with a DateTime control, and commits it. A no-tracking lookup by system
 * code runs first, so a later run that finds the attribute returns without making changes.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CIDeploymentDateAttributeDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds the CI deployment date system attribute unless it already exists.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // A no-tracking read is enough here because the result is only tested for null.
        var existing = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.CIDeploymentDate);
        if (existing is not null)
            return;

        var attribute = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.CMDB,
            BusinessObjectType.ConfigurationItem,
            AttributeDataType.DateTime,
            AttributeControlType.DateTime,
            SystemAttributeCode.CIDeploymentDate,
            "CIDeploymentDate",
            "Data wdrożenia",                   // PL
            "Deployment date",                  // EN
            "Data wdrożenia",
            "Fecha de despliegue",              // ES
            false);

        // Add and CommitAsync are reached only when no attribute with this system code was found.
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        await context.CommitAsync();
    }
}
