/*
 * Seeds the help-desk action type that sets the state of assets related to an issue, at sort
 * position 5510. A local CreateAction builds the RuleActionType directly, without
 * RuleActionType.CreateSystem. The result is added and committed without an existence check.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetIssueRelatedAssetsStateDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            string nameEn = "Set related assets state";
            string namePl = "Ustaw stan powiązanych zasobów";
            string nameDe = "Festlegen des Status zugehöriger Assets";
            string nameEs = "Establecer el estado de los activos relacionados";
            // The code 134 is a literal, not an enum cast, so the translation key built below is
            // "RuleActionType_Name_134".
            var action = CreateAction("SetIssueRelatedAssetsState", 134, MHModule.HelpDesk, nameEn, namePl, nameDe, nameEs, 5510, false);

            await context.RuleActionTypeRepository.AddAsync(action);

            // save
            await context.CommitAsync();

            // Captures context for DralaDexId and gives each call a fresh Guid Id; it sets no
            // BusinessObject.
            RuleActionType CreateAction(string name, int code, MHModule module, string en, string pl, string de, string es, decimal orderIndex, bool hidden)
            {
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = name,
                    ActionCode = code,
                    Module = module,
                    OrderIndex = orderIndex,
                    Hidden = hidden,
                    Name = Translation.CreateSystem("RuleActionType_Name_" + code, en, pl, de, es),
                };
            }
        }
    }
}
