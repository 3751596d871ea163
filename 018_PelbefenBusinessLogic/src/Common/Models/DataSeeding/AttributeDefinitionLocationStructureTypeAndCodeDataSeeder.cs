/*
 * Seeds two Structures attributes on the LocationStructure type, LocationStructureType and
 * LocationStructureTerritorialCode. Both are String values with single-line text controls and the
 * same flag arguments. They are built, added in order and saved with a single CommitAsync, with no
 * existence check. AttributeDefinitionLocationStructureTypeUpdateDataSeeder rewrites
 * LocationStructureType to LOB with a custom control and does nothing when the definition is
 * absent, so that update only has an effect after this seeder has stored it.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Models;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class AttributeDefinitionLocationStructureTypeAndCodeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        AttributeDefinition LSType = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.Structures,
            BusinessObjectType.LocationStructure,
            AttributeDataType.String,
            AttributeControlType.SingleLineText,
            SystemAttributeCode.LocationStructureType,
            "LocationStructureType",
            "Typ",
            "Type",
            "Typ",
            "Tipo",
            false,
            true,
            true,
            false
        );

        AttributeDefinition attributeTerritorialCod = AttributeDefinition.CreateSystem(
            context.DralaDexId,
            MHModule.Structures,
            BusinessObjectType.LocationStructure,
            AttributeDataType.String,
            AttributeControlType.SingleLineText,
            SystemAttributeCode.LocationStructureTerritorialCode,
            "LocationStructureTerritorialCode",
            "Kod terytorialny",
            "Territorial code",
            "Territorialcode",
            "Código territorial",
            false,
            true,
            true,
            false
        );

        await context.AttributeDefinitionDAORepository.AddAsync(LSType);
        await context.AttributeDefinitionDAORepository.AddAsync(attributeTerritorialCod);
        // One commit covers both adds, so both definitions are persisted by the same call.
        await context.CommitAsync();
    }
}
