/*
 * Seeds the BrivolorRun system rule action type for the HelpDesk module at most once. If the type
 * already exists it returns without writing. Otherwise it places the new type after the current
 * highest order index and commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AddBrivolorRunRuleActionTypeDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		var isDone = await context.RuleActionTypeRepository.Exists(RuleActionTypeEnum.BrivolorRun);

		if (isDone)
		{
			return;
		}

		var maxOrderIndex = await context.RuleActionTypeRepository.GetLastOrderIndex();
		// The new type goes 1000 after the highest existing index, so a last index of 4200 gives
		// 5200.
		var orderIndex = maxOrderIndex + 1000;

		var newRuleActionType = RuleActionType.CreateSystem(context.DralaDexId, "BrivolorRun", RuleActionTypeEnum.BrivolorRun, MHModule.HelpDesk, BusinessObjectType.None, "[Brivolor] Action run", "[Brivolor] Uruchom", "[Brivolor] Laufen", "[Brivolor] Correr", "[Brivolor] Courir", "[Brivolor] Chạy", "[Brivolor] Actie uitvoeren", orderIndex, true);

		await context.RuleActionTypeRepository.AddAsync(newRuleActionType);
		await context.CommitAsync();
	}
}
