/*
 * Adds the OrganizationContacts attribute for the Structures module on the Organization type, a
 * LOB value shown with a CustomView control. It commits it without checking for an existing
 * definition.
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

public class AttributeDefinitionOrganizationContactsDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// CustomView is used here and for the PersonContacts and PersonDeputies attributes, while
		// the other seeders that pick a custom control use Custom.
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Organization,
			AttributeDataType.LOB,
			AttributeControlType.CustomView,
			SystemAttributeCode.OrganizationContacts,
			"OrganizationContacts",
			"Kontakty",
			"Contacts",
			"Kontakte",
			"Contactos",
			false,
			true,
			true,
			false
		);

		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
