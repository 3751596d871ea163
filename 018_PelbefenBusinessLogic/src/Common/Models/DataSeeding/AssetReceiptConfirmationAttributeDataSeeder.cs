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
                        module: MHModule.AssetManagement,
                        businessObjectType: BusinessObjectType.Asset,
                        dataType: AttributeDataType.LONG_ENTITY,
                        attributeControlType: AttributeControlType.ENTITYDROPDOWN,
                        code: SystemAttributeCode.AssetReceiptConfirmationBy,
                        nameAttribute: "AssetReceiptConfirmationBy",
                        namePl: "Potwierdzenie odbioru",
                        nameEn: "Confirmation of receipt",
                        nameDe: "Empfangsbestätigung",
                        nameEs: "Confirmación de recepción",
                        isSensitiveData: false,
                        includeInSummary: true,
                        isRequired: true,
                        isCreateSystemAttribute: false
                    );


            await context.AttributeDefinitionDAORepository.AddAsync(assetReceiptConfirmationAttributeDefinition);

            await context.CommitAsync();

            // Dodaj uprawnienie
            var parentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.CMDBBasisDataLicence);
            await context.Permissions.AddAsync(CreatePermission(PermissionCode.CMDBAssetsAttributes, parentId!.Value, context));

            // The permission is committed before the admin grant so the grant can resolve it by
            // code.
            await context.CommitAsync();

            // Dodaj uprawnienie dla roli admina
            await MissingRolePermissionsService.AddForAdminRole(context,
            [
                (int)PermissionCode.CMDBAssetsAttributes,
            ]);
        }

        private static Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context) =>
            new((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentId
            };
    }
}
