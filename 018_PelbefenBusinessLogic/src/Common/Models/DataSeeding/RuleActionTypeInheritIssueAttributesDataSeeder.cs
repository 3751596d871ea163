/*
 * Adds the help desk system rule action type that works on Issue objects, and commits it straight
 * after the add.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the help desk action that makes an issue inherit attributes.
/// </summary>
public class RuleActionTypeInheritIssueAttributesDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The key and the enum member share the name InheritIssueAttributes. The labels follow in
        // English, Polish, German and Spanish order, then the number and the false flag.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "InheritIssueAttributes",
            RuleActionTypeEnum.InheritIssueAttributes,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "Inherit issue attributes",
            "Dziedziczenie atrybutów zgłoszenia",
            "Vererbung von Einreichungsattributen",
            "Heredar atributos del ticket",
            2860,
            false));

        await context.CommitAsync();
    }
}
