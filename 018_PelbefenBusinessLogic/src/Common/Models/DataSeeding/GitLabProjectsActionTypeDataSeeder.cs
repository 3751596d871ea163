/*
 * Adds one HelpDesk rule action type for synchronizing GitLab project data, with action code 129,
 * order index 14000 and names in four languages; the entry is built by a local factory, added
 * through the rule action type repository and committed in the same call.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class GitLabProjectsActionTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string nameActionEn = "[GitLab] Synchronize projects data";
            string namePl = "[GitLab] Synchronizuj projekty";
            string nameDe = "[GitLab] Synchronisieren von Projektdaten";
            string nameEs = "[GitLab] Sincronizar proyectos";
            // Passes action code 129, so the factory gives the name translation the key
            // RuleActionType_Name_129.
            var entry = RuleActionType("GitLabSynchronizeProjectsData", 129, MHModule.HelpDesk, nameActionEn, namePl, nameDe, nameEs, 14000);
            await context.RuleActionTypeRepository.AddAsync(entry);
            // The local function below can be declared after this point because C# local functions
            // are in scope throughout the enclosing method.
            await context.CommitAsync();

            // Local factory; captures the context for DralaDexId and always creates a visible
            // entry with a fresh Id.
            RuleActionType RuleActionType(string actionName, int actionCode, MHModule module, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex)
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
                    Name = Translation.CreateSystem(
                        key: "RuleActionType_Name_" + actionCode.ToString(),
                        nameEn,
                        namePl,
                        nameDe,
                        nameEs
                    )
                };
            }
        }
    }
}
