/*
 * Changes the stored LocationStructureType attribute definition to a LOB data type with a custom
 * control, editing and committing only when the definition is found.
 */
using Pelbefen.BusinessLogic.Common.Models;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;


using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;

public class AttributeDefinitionLocationStructureTypeUpdateDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		AttributeDefinition attr = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.LocationStructureType);

		// A null result means nothing is stored under that code yet. The method then returns
		// without a commit, so running it before the definition is seeded changes nothing.
		if (attr != null)
		{
			attr.DataType = AttributeDataType.LOB;
			attr.ControlType = AttributeControlType.Custom;

			await context.AttributeDefinitionDAORepository.EditAsync(attr);
			await context.CommitAsync();
		}
	}
}
