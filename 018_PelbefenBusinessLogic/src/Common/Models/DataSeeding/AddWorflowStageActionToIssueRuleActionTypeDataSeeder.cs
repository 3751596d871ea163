/*
 * Adds the AddWorflowStageActionToIssue system rule action type for HelpDesk issues at the fixed
 * order index 5455 and commits it. Unlike the Brivolor seeder, it neither checks for an existing
 * type nor derives the index from the last one.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddWorflowStageActionToIssueRuleActionTypeDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The names are given in EN, PL, DE and ES, and the last flag is false where the Brivolor
		// seeder passes true.
		var newRuleActionType = RuleActionType.CreateSystem(context.DralaDexId, "AddWorflowStageActionToIssue", RuleActionTypeEnum.AddWorflowStageActionToIssue, MHModule.HelpDesk, BusinessObjectType.Issue, "Add workflow stage action to issue", "Dodaj akcję etapu obiegu do zgłoszenia", "Workflow-Phasenaktion zu Vorgang hinzufügen", "Agregar acción de etapa de flujo de trabajo al ticket", 5455, false);

		await context.RuleActionTypeRepository.AddAsync(newRuleActionType);
		await context.CommitAsync();
	}
}
