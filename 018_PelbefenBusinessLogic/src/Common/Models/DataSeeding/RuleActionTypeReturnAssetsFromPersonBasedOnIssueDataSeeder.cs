/*
 * Adds a single help desk rule action type for Issue objects and commits it at once, with no check
 * for an existing entry.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the help desk action that returns the assets of the person the issue names.
/// </summary>
public class RuleActionTypeReturnAssetsFromPersonBasedOnIssueDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The key matches its enum member name. The four labels follow the module and object type
        // in English, Polish, German and Spanish order.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "ReturnAssetsFromPersonBasedOnIssue",
            RuleActionTypeEnum.ReturnAssetsFromPersonBasedOnIssue,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "Return assets from person",
            "Zwróć zasoby od osoby",
            "Vermögenswerte von der Person zurückgeben",
            "Devolver activos de la persona",
            2870,
            false));

        await context.CommitAsync();
    }
}
