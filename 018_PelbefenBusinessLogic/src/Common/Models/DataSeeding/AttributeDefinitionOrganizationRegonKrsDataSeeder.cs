/*
 * Seeds two Structures attributes on the Organization type, OrganizationKRS and OrganizationREGON.
 * Each is a String value with a single-line text control and the same label in all four language
 * slots. The definitions are built inline inside the AddAsync calls, so no local variable keeps
 * them. One commit after both adds saves them.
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

public class AttributeDefinitionOrganizationRegonKrsDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		await context.AttributeDefinitionDAORepository.AddAsync(
			AttributeDefinition.CreateSystem(
				context.DralaDexId,
				MHModule.Structures,
				BusinessObjectType.Organization,
				AttributeDataType.String,
				AttributeControlType.SingleLineText,
				SystemAttributeCode.OrganizationKRS,
				"OrganizationKRS",
				"KRS",
				"KRS",
				"KRS",
				"KRS",
				false,
				true,
				true,
				false
			));

		await context.AttributeDefinitionDAORepository.AddAsync(
			AttributeDefinition.CreateSystem(
				context.DralaDexId,
				MHModule.Structures,
				BusinessObjectType.Organization,
				AttributeDataType.String,
				AttributeControlType.SingleLineText,
				SystemAttributeCode.OrganizationREGON,
				"OrganizationREGON",
				"REGON",
				"REGON",
				"REGON",
				"REGON",
				false,
				true,
				true,
				false
			));

		// Both adds are awaited before this commit, so KRS and REGON go through the same
		// CommitAsync call. Neither is checked for an existing code.
		await context.CommitAsync();
	}
}
