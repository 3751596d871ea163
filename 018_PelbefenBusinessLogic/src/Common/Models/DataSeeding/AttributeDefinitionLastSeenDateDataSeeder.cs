/*
 * Adds the AssetLastSeenDate attribute for the AssetManagement module on the PhysicalDevice type,
 * a DateTime value with a DateTime control, unless one with that code is already stored.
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

public class AttributeDefinitionLastSeenDateDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Checks existence through GetAttributeIdBySystemCode, treating any returned id as
		// present. The check runs before the definition is built, so a repeat run returns without
		// calling CreateSystem at all.
		Guid? attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetLastSeenDate);
		if (attributeId.HasValue)
		{
			return;
		}

		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.AssetManagement,
			BusinessObjectType.PhysicalDevice,
			AttributeDataType.DateTime,
			AttributeControlType.DateTime,
			SystemAttributeCode.AssetLastSeenDate,
			"AssetLastSeenDate",
			"Ostatnio widziany",
			"Last seen",
			"Zuletzt gesehen",
			"Última vez visto",
			false,
			true,
			true,
			false
		);

		// Reached only when no id came back, so each run adds at most one definition.
		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
