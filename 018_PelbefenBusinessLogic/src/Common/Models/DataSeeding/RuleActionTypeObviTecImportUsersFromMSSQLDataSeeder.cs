/*
 * Registers a hidden Structures-module rule action type for ObviTecImportUsersFromMSSQL, tied to
 * the Partner business object, at order index 27000 and named in seven languages. The entity is
 * built first and is inserted only when the repository reports that this action code does not
 * exist yet, so a later run skips the insert. CommitAsync is called in both cases.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeObviTecImportUsersFromMSSQLDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            // actName comes from nameof on the enum member, so it always matches the member's
            // identifier.
            var action = RuleActionType.CreateSystem(
                dralaDexId: context.DralaDexId,
                actName: nameof(Shared.RuleActionTypeEnum.ObviTecImportUsersFromMSSQL),
                actCode: Shared.RuleActionTypeEnum.ObviTecImportUsersFromMSSQL,
                module: MHModule.Structures,
                businessObject: BusinessObjectType.Partner,
                nameEn: "[ObviTec] Synchronize users from external DB",
                namePl: "[ObviTec] Synchronizuj użytkowników z zewnętrznej bazy danych",
                nameDe: "[ObviTec] Synchronize users from external DB",
                nameEs: "[ObviTec] Sincronizar usuarios desde una base de datos externa",
                nameFr: "[ObviTec] Synchroniser les utilisateurs depuis une base de données externe",
                nameVi: "[ObviTec] Đồng bộ người dùng từ cơ sở dữ liệu bên ngoài",
                nameNl: "[ObviTec] Gebruikers synchroniseren vanuit externe database",
                orderIndex: 27000,
                hidden: true);
            if (!await context.RuleActionTypeRepository.Exists(Shared.RuleActionTypeEnum.ObviTecImportUsersFromMSSQL))
            {
                await context.RuleActionTypeRepository.AddAsync(action);
            }

            await context.CommitAsync();
        }
    }
}
