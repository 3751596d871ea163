/*
 * Adds the PersonContacts attribute for the Structures module on the Person type, a Reference
 * value with a CustomView control, but only when no attribute with that code is stored yet.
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
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class AttributeDefinitionPersonContactsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
	{
		// The check uses the SystemAttributeCode constant directly and runs before CreateSystem,
		// so a repeat run returns without building or adding anything.
		bool fieldExist = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(SystemAttributeCode.PersonContacts);

		if (fieldExist)
		{
			return;
		}

		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Person,
			AttributeDataType.Reference,
			AttributeControlType.CustomView,
			SystemAttributeCode.PersonContacts,
			"PersonContacts",
			"Kontakty",
			"Contacts",
			"Kontakte",
			"Contactos",
			false,
			true,
			true,
			false
		);

		// Reached only when the code was absent, so each run adds at most one PersonContacts
		// definition.
		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
