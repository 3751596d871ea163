/*
 * Builds a conditional data access level for the admin read-write group from a localized name and
 * JSON parameters. The level is added only when no CRU contract exists yet and the group has no
 * level of this type. The commit at the end runs in every case.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodaje poziom dostepu AccessWithAnyOrganizationalUnits (71) z parametrem AnyOrganizationalUnits = true
    /// do grupy administratora (odczyt i zapis). Pozwala administratorowi widziec wszystkie umowy CRU.
    /// Wykonywany tylko gdy nie ma jeszcze zadnej CRUContract.
    /// </summary>
    public class AddCRUContractAccessLevelForAdminDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var adminCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite)).Data.FirstOrDefault();
            string allName;
            // Polish users get the Polish name, and every other language falls back to the English
            // one.
            switch (context.UserLanguage)
            {
                case LanguageCode.PL_PL:
                    allName = "Wszystkie umowy CRU";
                    break;
                default:
                    allName = "All CRU contracts";
                    break;
            }

            // Newtonsoft turns the parameters object into JSON text, because AccessGranted stores
            // the parameters as a string.
            var accessGranted = JsonConvert.SerializeObject(new CRUContractWithOrganizationalUnitDataAccessLevelParams()
            {
                AnyOrganizationalUnits = true
            });

            var hasAnyCRUContract = await context.CRUContractRepository.AnyAsync();
            // Because && short-circuits, the query for an existing level of this type in the group
            // is skipped whenever a CRU contract already exists.
            if (!hasAnyCRUContract && !await context.UserConditionalDataAccessLevelRepository.ExistsByAccessLevelTypeForGroup(adminCondGroup.Id, DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel))
            {
                // AccessDenied is an empty string, so AccessGranted is the only field that carries
                // parameters.
                var accessLevelAll = new UserConditionalDataAccessLevel()
                {
                    UserConditionalDataAccessGroupId = adminCondGroup.Id,
                    Name = allName,
                    AccessLevelType = DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = accessGranted,
                };
                await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevelAll);
            }

            // This commit sits outside the if, so it runs even when nothing was added.
            await context.CommitAsync();
        }
    }
}
