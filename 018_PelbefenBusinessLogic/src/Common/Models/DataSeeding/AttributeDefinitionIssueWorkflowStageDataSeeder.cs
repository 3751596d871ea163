/*
 * Creates the IssueWorkflowStage HelpDesk system attribute, a Reference value with a custom
 * control on the BuiltInSchema type. It adds and commits it without first checking whether the
 * code exists.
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
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

public class AttributeDefinitionIssueWorkflowStageDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The flag pattern false, false, true, false sits between the all-false
		// IssueWorkflowStageAction definition and the false, true, true, false used by most other
		// seeders here.
		AttributeDefinition attribute = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.Reference,
			AttributeControlType.Custom,
			SystemAttributeCode.IssueWorkflowStage,
			"IssueWorkflowStage",
			"Etap obiegu",
			"Workflow stage",
			"Workflow-Phase",
			"Etapa del flujo de trabajo",
			false,
			false,
			true,
			false
		);

		await context.AttributeDefinitionDAORepository.AddAsync(attribute);
		await context.CommitAsync();
	}
}
