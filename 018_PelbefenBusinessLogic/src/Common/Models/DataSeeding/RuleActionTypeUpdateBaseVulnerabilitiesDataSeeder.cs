/*
 * Adds one system rule action type that updates the software vulnerability (CVE) database, tied to
 * the DTM module and the SystemSoftware business object, with names in four languages, then
 * commits.
 */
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
        var codeId = 11000;
        // The arguments are named, so nameDe coming before namePl here still maps each text to its
        // own language; 11000 goes only into the order index.
        var newRuleActionType = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId,
            actName: RuleActionTypeEnum.UpdateBaseVulnerabilities.ToString(),
            actCode: RuleActionTypeEnum.UpdateBaseVulnerabilities,
            module: MHModule.DTM,
            businessObject: BusinessObjectType.SystemSoftware,
            nameEn: "Update of software vulnerability database (CVE)",
            nameDe: "Aktualisierung der Software-Schwachstellendatenbank (CVE)",
            namePl: "Aktualizacja bazy podatności oprogramowania (CVE)",
            nameEs: "Actualización de la base de datos de vulnerabilidades de software (CVE)",
            orderIndex: codeId,
            hidden: false);

        await context.RuleActionTypeRepository.AddAsync(newRuleActionType);
        await context.CommitAsync();
    }
}
