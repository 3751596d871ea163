/*
 * Creates the IssueSuspendedToDate system attribute for the HelpDesk module on the BuiltInSchema
 * type, storing a DateTime value behind a DateTime control, and commits it immediately. There is
 * no existence check, so every call passes a new definition to AddAsync.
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

public class AttributeDefinitionIssueSuspendedToDateDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The labels run Polish, English, German, Spanish, the four-label form of CreateSystem
		// used by most seeders here.
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.DateTime,
			AttributeControlType.DateTime,
			SystemAttributeCode.IssueSuspendedToDate,
			"IssueSuspendedToDate",
			"Zawieszone do",
			"Suspended to",
			"Suspendiert bis",
			"Suspendido hasta",
			false,
			true,
			true,
			false
		);

		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
