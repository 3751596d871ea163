/*
 * Seeds two HelpDesk system attributes on the BuiltInSchema type:
 * IssueServiceRecipientLocationStructure and IssueServiceRecipientOrganizationalStructure. Each is
 * a LOB value with a custom control and the same flag arguments. Both definitions are built first,
 * then both are handed to the repository, and one CommitAsync call persists them together. Neither
 * is checked for an existing entry.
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


public class AttributeDefinitionIssueServiceRecipientLocOrgStructureDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.LOB,
			AttributeControlType.Custom,
			SystemAttributeCode.IssueServiceRecipientLocationStructure,
			"IssueServiceRecipientLocationStructure",
			"Struktura lokalizacyjna odbiorcy usługi",
			"Service recipient location structure",
			"Serviceempfänger-Standortstruktur",
			"Estructura de ubicación del destinatario del servicio",
			false,
			true,
			true,
			false
		);

		// Differs from the first definition only in system code, name and labels. A change meant
		// for both attributes, such as to type, control or flags, has to be made in both calls.
		AttributeDefinition attributeOrg = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.LOB,
			AttributeControlType.Custom,
			SystemAttributeCode.IssueServiceRecipientOrganizationalStructure,
			"IssueServiceRecipientOrganizationalStructure",
			"Struktura organizacyjna odbiorcy usługi",
			"Service recipient organizational structure",
			"Serviceempfänger-Organisationsstruktur",
			"Estructura organizativa del receptor del servicio",
			false,
			true,
			true,
			false
		);

		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.AttributeDefinitionDAORepository.AddAsync(attributeOrg);
		// A single commit after both adds means neither definition is saved if the method stops
		// before this line.
		await context.CommitAsync();
	}
}
