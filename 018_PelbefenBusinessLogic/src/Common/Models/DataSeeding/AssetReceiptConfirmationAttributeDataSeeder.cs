/*
 * Adds the required AssetReceiptConfirmationBy attribute definition for assets, then a
 * FullAccessToAssetAttributes permission placed under FullAccessToAssets. It then grants that
 * permission to the admin role. Each step is committed before the next begins: the attribute
 * first, then the permission, then the admin grant.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class AssetReceiptConfirmationAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Dodaj atrybut
            var assetReceiptConfirmationAttributeDefinition = AttributeDefinition.CreateSystem(
                        dralaDexId: context.DralaDexId,
                        module: MHModule.CMDB,
                        businessObjectType: BusinessObjectType.Asset,
                        dataType: AttributeDataType.Reference,
                        controlType: AttributeControlType.SingleSelect,
                        systemAttributeCode: SystemAttributeCode.AssetReceiptConfirmationBy,
                        name: "AssetReceiptConfirmationBy",
                        labelPL: "Potwierdzenie odbioru",
                        labelEN: "Confirmation of receipt",
                        labelDE: "Empfangsbestätigung",
                        labelES: "Confirmación de recepción",
                        required: true);


            await context.AttributeDefinitionDAORepository.AddAsync(assetReceiptConfirmationAttributeDefinition);

            // Commits the attribute on its own, before the permission lookup runs.
            await context.CommitAsync();

            // Dodaj uprawnienie
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToAssets);
            // If the FullAccessToAssets lookup yields null, .Value throws
            // InvalidOperationException after the attribute has already been committed.
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.FullAccessToAssetAttributes, parentId!.Value, context));

            await context.CommitAsync();

            // Dodaj uprawnienie dla roli admina
            await MissingRolePermissionsService.AddForAdminRole(context,
            [
                (int)PermissionCode.FullAccessToAssetAttributes,
            ]);
        }

        /// <summary>
        /// Same construction as in the main permissions seeder: numeric code, enum member name,
        /// DralaDexId, then ParentId.
        /// </summary>
        private static Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context) =>
            new((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentId
            };
    }
}
