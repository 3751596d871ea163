/*
 * Adds the OrganizationPersonManagerGroup attribute for the Structures module on the
 * OrganizationPerson type, a LOB value with a custom control, and commits it straight away.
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

public class AttributeDefinitionOrganizationPersonManagerGroupDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Same data type, control and flag arguments as HelpDesk LOB seeders such as
		// IssueKnowledgeBasePost. Only module, business object type, code, name and labels differ.
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.Structures,
			BusinessObjectType.OrganizationPerson,
			AttributeDataType.LOB,
			AttributeControlType.Custom,
			SystemAttributeCode.OrganizationPersonManagerGroup,
			"OrganizationPersonManagerGroup",
			"Grupa Manager-ów",
			"Group of Managers",
			"Managergruppe",
			"Grupo de gerentes",
			false,
			true,
			true,
			false
		);

		// Each call hands a new definition to AddAsync, since no ExistsBySystemCode check comes
		// first.
		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
