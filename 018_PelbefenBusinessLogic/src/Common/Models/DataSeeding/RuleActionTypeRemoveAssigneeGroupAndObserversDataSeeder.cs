/*
 * Seeds two help desk rule action types for Issue objects, one that removes assignee persons and
 * one that removes observers. Both are committed together after the two adds.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the help desk actions that remove the assignee persons and the observers from an issue.
/// </summary>
public class RuleActionTypeRemoveAssigneeGroupAndObserversDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // The key RemoveAssigneePersonsFromTicket matches its enum member. The labels follow in
        // English, Polish, German and Spanish order.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "RemoveAssigneePersonsFromTicket",
            RuleActionTypeEnum.RemoveAssigneePersonsFromTicket,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "Remove assigee persons from a ticket",
            "Usuń przypisanych opiekunów",
            "Entfernen Sie zugewiesene Personen aus dem Problem",
            "Eliminar personas asignadas del ticket",
            2850,
            false));
        // The second entry shares the single CommitAsync with the first. A failure before that
        // commit leaves neither one saved.
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "RemoveObserversFromTicket",
            RuleActionTypeEnum.RemoveObserversFromTicket,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "Remove observers from a ticket",
            "Usuń przypisanych obserwujących",
            "Entfernen Sie Beobachter aus dem Problem",
            "Eliminar observadores del ticket",
            2851,
            false));

        await context.CommitAsync();
    }
}
