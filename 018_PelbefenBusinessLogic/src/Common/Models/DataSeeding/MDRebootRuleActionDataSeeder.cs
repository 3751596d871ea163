/*
 * Builds one rule action type for device reboot in the mobile device management module, with a
 * system translation made of four strings, and hands it to the repository for the current
 * DralaDex.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class MDRebootRuleActionDataSeeder : IDataSeeder
{
 public Task SeedDataAsync(DAOContext context)
 {
  var ruleActionType = new RuleActionType
  {
   Id = Guid.NewGuid(),
   DralaDexId = context.DralaDexId,
   ActionName = "MDReboot",
   ActionCode = (int)Pelbefen.Shared.RuleActionTypeEnum.Reboot,
   Module = MHModule.MobileDeviceManagement,
   OrderIndex = 9500,
   Hidden = false,
   Name = Translation.CreateSystem($"RuleActionType_Name_{(int)Pelbefen.Shared.RuleActionTypeEnum.Reboot}",
    "Reboot", "Uruchom ponownie", "Neustarten", "Reinicio")
  };

  // The add task is returned without an await, so the caller awaits its completion.
  return context.RuleActionTypeRepository.AddAsync(ruleActionType);
 }
}
