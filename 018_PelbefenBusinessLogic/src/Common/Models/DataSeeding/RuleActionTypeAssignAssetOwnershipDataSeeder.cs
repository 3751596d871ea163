/*
 * Seeds three asset-management rule action types for assets: assign user, assign manager, and
 * assign both, each named in seven languages through RuleActionType.CreateSystem. Their order
 * indices are chained off the stored index of AutoTransferAssetToRepair, so that entry is expected
 * to exist first. The entities are built in order, each taking the current running index. They are
 * then added in the same order, and CommitAsync is called once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAssignAssetOwnershipDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            var orderIndex = await context.RuleActionTypeRepository.GetRuleActionTypeIndex((int)RuleActionTypeEnum.AutoTransferAssetToRepair);

            // Leaves a gap of 500 after the repair action, so a base of 3000 gives the user action
            // 3500.
            orderIndex += 500;

            var assignAssetUser = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.AssignAssetUser.ToString(),
                actCode: RuleActionTypeEnum.AssignAssetUser, module: MHModule.AssetManagement, businessObject: BusinessObjectType.Asset,
                nameEn: "Assign asset user", namePl: "Przypisz używającego do zasobu",
                nameDe: "Asset-Nutzer zuweisen", nameEs: "Asignar usuario del activo",
                nameFr: "Attribuer l'utilisateur de l'actif", nameVi: "Gán người sử dụng tài sản", 
                nameNl: "Assetgebruiker toewijzen",
                orderIndex: orderIndex);

            // Steps of 10 keep the three actions consecutive: 3500, 3510 and 3520 in the example
            // above. As a result, the combined action sorts after the two single ones.
            orderIndex += 10;

            var assignManagedBy = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.AssignAssetManager.ToString(),
                actCode: RuleActionTypeEnum.AssignAssetManager, module: MHModule.AssetManagement, businessObject: BusinessObjectType.Asset,
                nameEn: "Assign asset manager", namePl: "Przypisz zarządzającego do zasobu",
                nameDe: "Asset-Verwalter zuweisen", nameEs: "Asignar gestor del activo",
                nameFr: "Attribuer le gestionnaire de l'actif", nameVi: "Gán người quản lý tài sản", nameNl: "Assetbeheerder toewijzen",
                orderIndex: orderIndex);

            orderIndex += 10;

            var assignUsedByAndManagedBy = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.AssignAssetUserAndManager.ToString(),
                actCode: RuleActionTypeEnum.AssignAssetUserAndManager, module: MHModule.AssetManagement, businessObject: BusinessObjectType.Asset,
                nameEn: "Assign asset user and manager", namePl: "Przypisz używającego i zarządzającego do zasobu",
                nameDe: "Asset-Nutzer und -Verwalter zuweisen", nameEs: "Asignar usuario y gestor del activo",
                nameFr: "Attribuer l'utilisateur et le gestionnaire de l'actif",
                nameVi: "Gán người sử dụng và người quản lý tài sản",nameNl: "Assetgebruiker en -beheerder toewijzen",
                orderIndex: orderIndex);

            // Each AddAsync is awaited in turn, and only after all three is CommitAsync called, a
            // single time.
            await context.RuleActionTypeRepository.AddAsync(assignAssetUser);
            await context.RuleActionTypeRepository.AddAsync(assignManagedBy);
            await context.RuleActionTypeRepository.AddAsync(assignUsedByAndManagedBy);

            await context.CommitAsync();
        }
    }
}
