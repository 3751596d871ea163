/*
 * Seeds the PersonDeputies attribute for the Structures module on the Person type, a Reference
 * value with a CustomView control. It follows the same check-then-add flow as the PersonContacts
 * seeder.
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


public class AttributeDefinitionPersonDeputiesDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
	{
		// Looking the code up before anything else means a stored PersonDeputies definition ends
		// the method early, with no CreateSystem, add or commit.
		bool fieldExist = await context.AttributeDefinitionDAORepository.ExistsBySystemCode(SystemAttributeCode.PersonDeputies);

		if (fieldExist)
		{
			return;
		}

		// Apart from the code, name and labels, every argument matches the PersonContacts
		// definition. A change to type, control or flags there does not carry over here by itself.
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.Person,
			AttributeDataType.Reference,
			AttributeControlType.CustomView,
			SystemAttributeCode.PersonDeputies,
			"PersonDeputies",
			"Zastępcy/Vice",
			"Deputies/Vice",
			"Stellvertreter/Vize",
			"Suplentes/Vice",
			false,
			true,
			true,
			false
		);

		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
