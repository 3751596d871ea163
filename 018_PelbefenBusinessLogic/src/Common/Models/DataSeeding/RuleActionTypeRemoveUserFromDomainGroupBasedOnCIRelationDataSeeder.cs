using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Seeds the action that removes a user from a domain group based on a CI relation, next to the matching add action (4100).
/// </summary>
public class RuleActionTypeRemoveUserFromDomainGroupBasedOnCIRelationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.RuleActionTypeRepository.AddAsync(RuleActionType.CreateSystem(
            context.DralaDexId,
            "RemoveUserFromDomainGroupBasedOnCIRelation",
            RuleActionTypeEnum.RemoveUserFromDomainGroupBasedOnCIRelation,
            MHModule.HelpDesk,
            BusinessObjectType.Issue,
            "Remove user from domain group based on CI relation",
            "Usuń użytkownika z grupy domenowej na podstawie relacji CI",
            "Benutzer basierend auf CI-Beziehung aus Domänengruppe entfernen",
            "Eliminar usuario del grupo de dominio según la relación de CI",
            4101,
            false));

        await context.CommitAsync();
    }
}
