/*
 * Defines the IssueWorkflowStageAction HelpDesk system attribute, a Reference value with a custom
 * control on BuiltInSchema, with all four trailing flags false. It is added and committed only
 * when ExistsBySystemCode reports no attribute with that code, so a run after it exists leaves the
 * store as it was.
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

public class AttributeDefinitionIssueWorkflowStageActionDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		AttributeDefinition IssueStageAction = AttributeDefinition.CreateSystem(
			context.DralaDexId,
			MHModule.HelpDesk,
			BusinessObjectType.BuiltInSchema,
			AttributeDataType.Reference,
			AttributeControlType.Custom,
			SystemAttributeCode.IssueWorkflowStageAction,
			"IssueWorkflowStageAction",
			"Akcja etapu obiegu",
			"Workflow stage action",
			"Workflow-Phasenaktion",
			"Acción de la etapa de circulación",
			false,
			false,
			false,
			false
		);

		// The code comes from the built definition. .Value throws InvalidOperationException if
		// SystemAttributeCode is null, so CreateSystem must have set it.
		if (!await context.AttributeDefinitionDAORepository.ExistsBySystemCode(IssueStageAction.SystemAttributeCode!.Value))
		{
			await context.AttributeDefinitionDAORepository.AddAsync(IssueStageAction);
			await context.CommitAsync();
		}
	}
}
