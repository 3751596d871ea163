/*
 * Builds two HelpDesk rule action types for the Issue business object type through
 * RuleActionType.CreateSystem. It then adds both to the repository and commits once, all under the
 * context's DralaDexId.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RuleActionTypeVeltatiaSetIssueLocationAndInvNoDataSeeder : IDataSeeder
{
	public async Task SeedDataAsync(DAOContext context)
	{
		// Both entities are created before either is added. Each call passes the enum member
		// itself rather than an int, order values 20000 and 21000, and true as the final argument.
		var veltatiaSetIssueLocation = RuleActionType.CreateSystem(
			context.DralaDexId,
			"VeltatiaSetIssueLocation",
			RuleActionTypeEnum.VeltatiaSetIssueLocation,
			MHModule.HelpDesk,
			BusinessObjectType.Issue,
			"[VELTATIA] Set issue location",
			"[VELTATIA] Ustaw lokalizację",
			"[VELTATIA] Problemort festlegen",
			"[VELTATIA] Establecer la ubicación del ticket",
			20000,
			true);
		
		var veltatiaSetIssueInventoryNumber = RuleActionType.CreateSystem(
			context.DralaDexId,
			"VeltatiaSetIssueInventoryNumber",
			RuleActionTypeEnum.VeltatiaSetIssueInventoryNumber,
			MHModule.HelpDesk,
			BusinessObjectType.Issue,
			"[VELTATIA] Set issue inventory number",
			"[VELTATIA] Ustaw numer inwentarzowy",
			"[VELTATIA] Legen Sie die Ausgabeinventarnummer fest",
			"[VELTATIA] Establecer número de inventario del ticket",
			21000,
			true);


		await context.RuleActionTypeRepository.AddAsync(veltatiaSetIssueLocation);
		await context.RuleActionTypeRepository.AddAsync(veltatiaSetIssueInventoryNumber);

		// A single commit follows both adds, and it is not reached if either AddAsync throws.
		await context.CommitAsync();
	}

}
