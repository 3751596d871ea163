/*
 * Gives two data access groups a help desk service catalog access level that grants any service
 * category, unless the group already has a level of that type. The groups are the not-agent
 * read-only one and the agent admin read-write one. The level name is chosen from the current user
 * language. Both groups are then read from one load of all groups, and each added level is
 * committed on its own.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ServiceCatalogAccessLevelsSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Translations
            LanguageCode lc = context.UserLanguage; 
            LanguageCode enu = LanguageCode.EN_US;
            LanguageCode plk = LanguageCode.PL_PL;
            LanguageCode deu = LanguageCode.DE_DE;

            
            
            // Only English, Polish and German have a name; for any other user language the level's
            // Name stays the empty string.
            string transl2 = String.Empty;
            if (lc == enu) { transl2 = "Service categories"; }
            else if (lc == plk) { transl2 = "Kategorie usług"; }
            else if (lc == deu) { transl2 = "Leistungskategorien"; }

            _ = await context.UserConditionalDataAccessLevelRepository.GetAllAsync();
            var dag = await context.UserConditionalDataAccessGroupRepository.GetAllAsync();
            // FirstOrDefault takes the first group with this system type code if several share it.
            var nro = dag.Data.Where(d => d.SystemTypeCode == SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly).FirstOrDefault();
            // This existence check makes a rerun add nothing for a group that already carries a
            // service catalog level.
            if (!nro.DataAccessLevels.Any(dal => dal.AccessLevelType == DataAccessLevelType.ServiceCatalogDataAccessLevel))
            {
                UserConditionalDataAccessLevel serviceCatalogCountry2 = new UserConditionalDataAccessLevel()
                {
                    Name = transl2,
                    AccessLevelType = DataAccessLevelType.ServiceCatalogDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ServiceCategoryDataAccessLevelParams() { AnyServiceCategory = true }),
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Module = MHModule.HelpDesk,
                    UserConditionalDataAccessGroupId = nro.Id,
                };
                await context.UserConditionalDataAccessLevelRepository.AddAsync(serviceCatalogCountry2);
                await context.CommitAsync();
            }
            var aha = dag.Data.Where(d => d.SystemTypeCode == SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite).FirstOrDefault();
            // Same check and insert as above, against the agent admin read-write group, reusing
            // the name picked earlier.
            if (!aha.DataAccessLevels.Any(dal => dal.AccessLevelType == DataAccessLevelType.ServiceCatalogDataAccessLevel))
            {
                UserConditionalDataAccessLevel serviceCatalogCategory1 = new UserConditionalDataAccessLevel()
                {
                    Name = transl2,
                    AccessLevelType = DataAccessLevelType.ServiceCatalogDataAccessLevel,
                    AccessDenied = String.Empty,
                    AccessGranted = JsonConvert.SerializeObject(new ServiceCategoryDataAccessLevelParams() { AnyServiceCategory = true }),
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Module = MHModule.HelpDesk,
                    UserConditionalDataAccessGroupId = aha.Id,
                };
                await context.UserConditionalDataAccessLevelRepository.AddAsync(serviceCatalogCategory1);
                await context.CommitAsync();
            }
        }
    }
}
