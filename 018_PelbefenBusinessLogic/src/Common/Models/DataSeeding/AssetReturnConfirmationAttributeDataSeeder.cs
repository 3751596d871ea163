/*
 * Seeds a system attribute on assets that records who confirmed an asset return, together with the
 * permission to return an asset. SeedDataAsync first adds and commits the attribute definition. It
 * then adds the PossibilityToReturnAsset permission under an existing parent permission and
 * commits again. Finally it grants that code to the admin role through
 * MissingRolePermissionsService.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    #region Using Directives

    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.CMDB.Attributes;
    using Pelbefen.Domain.Entities.Permissions;
    using Pelbefen.Shared;

    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using BusinessObjectType = Pelbefen.Shared.Common.BusinessObjectType;
    using MHModule = Pelbefen.Shared.Common.MHModule;
    using Permission = Pelbefen.Domain.Entities.Permissions.Permission;
    using AttributeDefinitionEF = Pelbefen.DataAccess.Entities.Models.AttributeDefinitionEF;
    using PermissionEF = Pelbefen.DataAccess.Entities.Models.Permissions.PermissionEF;

    #endregion

    public class AssetReturnConfirmationAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // A non-required single-line string attribute for CMDB assets, identified by
            // SystemAttributeCode.AssetReturnConfirmationBy with its enum name as code; the four
            // strings are its localized names in Polish, English, German and Spanish.
            var confirmationByDefinition = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.CMDB,
                BusinessObjectType.Asset,
                AttributeDataType.String,
                AttributeControlType.SingleLineText,
                SystemAttributeCode.AssetReturnConfirmationBy,
                nameof(SystemAttributeCode.AssetReturnConfirmationBy),
                "Potwierdzenie zwrotu",
                "Return confirmation",
                "Rücksendebestätigung",
                "Confirmación de devolución",
                required: false);

            await context.AttributeDefinitionDAORepository.AddAsync(confirmationByDefinition);
            await context.CommitAsync();

            // The parent id comes from the permission stored under code
            // PossibilityToRemovePersonAssignedContact, looked up after the attribute has been
            // committed.
            var assetsPermissionId = (await context.Permissions.GetPermissionIdByCode((int)PermissionCode.PossibilityToRemovePersonAssignedContact)).Value;

            await context.Permissions.AddAsync(GetPermissionForSection(PermissionCode.PossibilityToReturnAsset, assetsPermissionId, context));
            await context.CommitAsync();
            // Only the integer code is passed here; the permission itself was committed just
            // before.
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>
            {
                (int)PermissionCode.PossibilityToReturnAsset,
            });
        }

        /// <summary>
        /// Although context defaults to null, it must always be passed, since DralaDexId is
        /// read from it.
        /// </summary>
        private static Permission GetPermissionForSection(PermissionCode code, Guid parentId, DAOContext context = null)
        {
            // The id is the enum's integer value and the name is its member name, so
            // PossibilityToReturnAsset is stored as "PossibilityToReturnAsset".
            return new Permission((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentId,
            };
        }
    }
}
