/*
 * Gives three system user conditional data access groups a location-unit access level that grants
 * any location unit. It adds that level only to groups that exist and don't have one yet. Each
 * group is looked up by its system type code, checked for an existing level of that type, and the
 * new level is handed to the repository. One commit at the end saves all additions, so a rerun
 * adds nothing already present.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class LocationStructureDataAccessLevelDataSeeder : IDataSeeder
{
 public async Task SeedDataAsync(DAOContext context)
 {
  var userConditionalDataAccessPermissionIds = new[]
  {
   SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite,
   SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite,
   SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly
  };
  // Languages other than Polish and German, English included, get the English name.
  var allName = context.UserLanguage switch
  {
   LanguageCode.PL_PL => "Wszystkie elementy",
   LanguageCode.DE_DE => "Alle Elemente",
   _ => "All objects"
  };
  // Serialized once before the loop, so every added level stores the same JSON string.
  var accessGranted = JsonConvert.SerializeObject(new LocationStructureDataAccessLevelParams
  {
   AnyLocationUnit = true
  });

  foreach (var permissionId in userConditionalDataAccessPermissionIds)
  {
   var dataAccessPermissionsResult =
    await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(),
     permissionId);
   // Only the first group found for each code is used, and a code with no group is skipped.
   var dataAccessPermission = dataAccessPermissionsResult.Data.FirstOrDefault();

   if (dataAccessPermission != null)
   {
    var accessLevelExists = await context.UserConditionalDataAccessLevelRepository
     .ExistsByAccessLevelTypeForGroup(dataAccessPermission.Id,
      DataAccessLevelType.LocationUnitDataAccessLevel);

    if (!accessLevelExists)
     await context.UserConditionalDataAccessLevelRepository.AddAsync(new()
     {
      UserConditionalDataAccessGroupId = dataAccessPermission.Id,
      Name = allName,
      AccessLevelType = DataAccessLevelType.LocationUnitDataAccessLevel,
      AccessDenied = "",
      AccessGranted = accessGranted
     });
   }
  }

  await context.CommitAsync();
 }
}
