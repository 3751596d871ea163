using Pelbefen.BusinessLogic.Common.Interfaces.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <inheritdoc />
public class RuleActionTypeUpdateBaseVulnerabilitiesDataSeeder : IDataSeeder
{
    /// <inheritdoc />
    public async Task SeedDataAsync(DAOContext context)
    {
        // Fixed code for this action type; the seeder adds it without checking for an existing
        // row, so it relies on running only once.
        var codeId = 11000;
        // The key is the enum name, and names are given in four languages including Spanish.
        var newRuleActionType = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId,
            key: RuleActionTypeEnum.UpdateBaseVulnerabilities.ToString(),
            ruleActionType: RuleActionTypeEnum.UpdateBaseVulnerabilities,
            module: MHModule.DTM,
            objectType: BusinessObjectType.SystemSoftware,
            en: "Update of software vulnerability database (CVE)",
            de: "Aktualisierung der Software-Schwachstellendatenbank (CVE)",
            pl: "Aktualizacja bazy podatności oprogramowania (CVE)",
            es: "Actualización de la base de datos de vulnerabilidades de software (CVE)",
            code: codeId,
            isSupposedToBeBlocked: false);

        await context.RuleActionTypeRepository.AddAsync(newRuleActionType);
        await context.CommitAsync();
    }
}
