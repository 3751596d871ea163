/*
 * Adds the PersonEmploymentEndDate attribute for the Structures module on the Person type, a
 * DateTime value. It skips the add when an attribute with that code already exists.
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


public class AttributeDefinitionPersonEmploymentEndDateDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        bool fieldExist = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(SystemAttributeCode.PersonEmploymentEndDate);

        if (fieldExist)
        {
            return;
        }

        // Uses AttributeControlType.Date, whereas the other DateTime attributes here pair with the
        // DateTime control. The data type itself stays DateTime.
        AttributeDefinition attribute = AttributeDefinition.CreateSystem(
        context.DralaDexId,
        MHModule.Structures,
        BusinessObjectType.Person,
        AttributeDataType.DateTime,
        AttributeControlType.Date,
        SystemAttributeCode.PersonEmploymentEndDate,
        "PersonEmploymentEndDate",
        "Data końca zatrudnienia",
        "End of employment date",
        "Datum des Arbeitsendes",
        "Fecha de fin de empleo",
        false,
        true,
        true,
        false
        );

        // Reached only when ExistsBySystemCode returned false, so each run adds at most one
        // definition.
        await context.AttributeDefinitionDAORepository.AddAsync(attribute);
        await context.CommitAsync();
    }
}
