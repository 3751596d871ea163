/*
 * Adds one HelpDesk rule action type, DispatchTicketToSubTicketsByConfigurationItems, for the
 * context's DralaDexId and commits it. It uses a local factory shaped like the larger seeder's,
 * except that Hidden is fixed to false.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RuleActionTypeDispatchTicketToSubTicketsByConfigurationItemsDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// The action code is the literal 126, not an enum member, so ActionCode is 126 and the
		// translation key becomes "RuleActionType_Name_126". OrderIndex is 5420.
		await context.RuleActionTypeRepository.AddAsync(
			CreateRuleActionType(
				"DispatchTicketToSubTicketsByConfigurationItems",
				126,
				MHModule.HelpDesk,
				"Dispatch ticket to sub tickets by configuration items",
				"Rozdziel zgłoszenie na podzgłoszenia względem elementów konfiguracji",  
				"Das Ziel besteht darin, die Konfigurationselemente auszuwählen", 
				"Dividir el ticket en subtickets según los elementos de configuración", 
				5420));

		await context.CommitAsync();

		return;

		// Has no hidden parameter, so every entity it builds gets Hidden = false and a fresh Guid.
		RuleActionType CreateRuleActionType(string actionName, int actionCode, MHModule module, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex)
		{
			return new RuleActionType()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				ActionName = actionName,
				ActionCode = actionCode,
				Module = module,
				OrderIndex = orderIndex,
				Hidden = false,
				Name = Translation.CreateSystem("RuleActionType_Name_" + actionCode, nameEn, namePl, nameDe, nameEs)
			};
		}
	}
}
