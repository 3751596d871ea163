/*
 * Gives the agent user conditional group's data access group a menu custom action access level
 * that grants any rule definition in the help desk module. The agent group is found by system
 * code, its first data access group is loaded, and the new level is added and committed. If either
 * lookup returns nothing, nothing is written.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class MenuCustomActionConditionalGroupDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  // The name falls back to an empty string for any language other than English, Polish or German.
  var transl1 =
   context.UserLanguage == LanguageCode.EN_US ? "All actions" :
   context.UserLanguage == LanguageCode.PL_PL ? "Wszystkie akcje" :
   context.UserLanguage == LanguageCode.DE_DE ? "Alle Aktionen" : "";

  var agentGroup =
   (await context.UserConditionalGroupRepository.GetBySystemCode(new DataQuery(),
    SystemTypeCode.UserConditionalGroup_UserIsAgent)).Data?.FirstOrDefault();

  // The Data?. in the lookup also turns a null result set into a null group, which skips all of
  // the seeding.
  if (agentGroup != null)
  {
   var dataAccessGroup = (await context.UserConditionalDataAccessGroupRepository
    .GetAllWithDataAccessGroup(new DataQuery(),
     agentGroup.Id)).Data?.FirstOrDefault();

   if (dataAccessGroup != null)
   {
    // Grants access to any rule definition in the service desk module, which the menu reads.
    var accessLevel = new UserConditionalDataAccessLevel
    {
     Name = transl1,
     AccessLevelType = DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel,
     AccessDenied = "",
     UserConditionalDataAccessGroupId = dataAccessGroup.Id,
     AccessGranted = JsonConvert.SerializeObject(new MenuCustomActionDataAccessLevelParams
     {
      Module = MHModule.HelpDesk,
      AnyRuleDefinitions = true
     })
    };

    await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevel);
    await context.CommitAsync();
   }
  }
 }
}
