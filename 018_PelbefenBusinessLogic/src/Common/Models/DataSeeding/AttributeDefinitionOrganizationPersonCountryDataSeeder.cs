/*
 * Seeds the OrganizationPersonCountry attribute for the Structures module on the
 * OrganizationPerson type, a String value with a single-line text control. It adds and commits it
 * with no existence check.
 */
using Pelbefen.BusinessLogic.Common.Models;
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


public class AttributeDefinitionOrganizationPersonCountryDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.OrganizationPerson,
			AttributeDataType.String,
			AttributeControlType.SingleLineText,
			SystemAttributeCode.OrganizationPersonCountry,
			"OrganizationPersonCountry",
			"Kraj",
			"Country",
			"Land",
			"País",
			false,
			true,
			true,
			false
		);

		// Unlike the Person seeders in this set, nothing here looks the code up first, so each
		// call hands a new definition to AddAsync.
		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
