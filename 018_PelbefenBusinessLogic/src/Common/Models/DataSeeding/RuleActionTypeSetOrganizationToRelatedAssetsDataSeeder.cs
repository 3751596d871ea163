/*
 * Seeds the help-desk action type that assigns an organization to assets related to an issue,
 * using code 144 and sort position 6500. A local CreateAction builds the entity directly,
 * including its BusinessObject. The result is added and committed unconditionally.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RuleActionTypeSetOrganizationToRelatedAssetsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        string nameEn = "Set organization to related assets";
        string namePl = "Ustaw organizacje dla powiązanych zasobów";
        string nameDe = "Organisation an verwandte Vermögenswerte anpassen";
        string nameEs = "Establecer organización en los activos relacionados";
        // The literal code 144 yields the translation key "RuleActionType_Name_144"; the Issue
        // business object is stored as an int.
        var action = CreateAction("SetOrganizationToRelatedAssets", 144, MHModule.HelpDesk, BusinessObjectType.Issue, nameEn, namePl, nameDe, nameEs, 6500, false);

        await context.RuleActionTypeRepository.AddAsync(action);

        // save
        await context.CommitAsync();

        // Each call creates a new Guid Id and reads DralaDexId from the captured context at call
        // time.
        RuleActionType CreateAction(string name, int code, MHModule module, BusinessObjectType bo, string en, string pl, string de, string es, decimal orderIndex, bool hidden)
        {
            return new RuleActionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionName = name,
                ActionCode = code,
                Module = module,
                BusinessObject = (int)bo,
                OrderIndex = orderIndex,
                Hidden = hidden,
                Name = Translation.CreateSystem("RuleActionType_Name_" + code, en, pl, de, es),
            };
        }
    }
}
