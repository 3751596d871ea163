/*
 * Inserts the AddUserToDomainGroupBasedOnCIRelation rule action type, code 121, in the HelpDesk
 * module with order index 4100 and names in four languages. The private RuleActionType factory
 * turns these arguments into an entity with a new Guid, the context's DralaDexId and a system
 * translation. SeedDataAsync then adds the entity and commits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class RuleActionTypeAddUserToDomainGroupBasedOnCIRelationDataSeeder : IDataSeeder
{
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        var addUserToDomainGroupBasedOnCiRelation = RuleActionType(context, actName: "AddUserToDomainGroupBasedOnCIRelation", actCode: 121,
            module: MHModule.HelpDesk,
            nameEn: "Add user to domain group based on CI relation", namePl: "Dodaj użytkownika do grupy domenowej na podstawie relacji CI",
            nameDe: "Fügen Sie Benutzer basierend auf der CI-Beziehung zur Domänengruppe hinzu", nameEs: "Agregar usuario al grupo de dominio según la relación de CI", orderIndex: 4100);

        await context.RuleActionTypeRepository.AddAsync(addUserToDomainGroupBasedOnCiRelation);
            
        await context.CommitAsync();
    }
        
    /// <summary>
    /// This factory assigns no BusinessObject. The translation key is built from actCode, so 121
    /// gives RuleActionType_Name_121, and hidden defaults to false.
    /// </summary>
    private static RuleActionType RuleActionType(DAOContext context, string actName, int actCode, MHModule module,
        string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden = false) => new RuleActionType
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ActionName = actName,
            ActionCode = actCode,
            Module = module,
            OrderIndex = orderIndex,
            Hidden = hidden,
            Name = Translation.CreateSystem(key: $"RuleActionType_Name_{actCode}",
                en: nameEn, pl: namePl, de: nameDe, es: nameEs)
        };
}
