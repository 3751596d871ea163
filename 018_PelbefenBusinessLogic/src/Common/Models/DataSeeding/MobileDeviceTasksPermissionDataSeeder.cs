using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BusinessLogicResources = Pelbefen.Resources.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds the task protocol permission and the material validation tree under
    /// MobileDeviceConfigurations, then grants them to the administrator role.
    /// </summary>
    public class MobileDeviceTasksPermissionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Depends on MobileDeviceConfigurations having been committed by an earlier seeder; a
            // null id makes the Value accesses throw.
            Guid? MobileDeviceConfigurationParentId = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.MobileDeviceConfigurations);

            Permission Mobile_TaskProtocol = Create_MobileDeviceTaskPermission(context, PermissionCode.Mobile_TaskProtocol, MobileDeviceConfigurationParentId.Value);

            // Not committed here; it is saved by the commit together with the validation tree.
            await context.Permissions.AddAsync(Mobile_TaskProtocol);


            // The root uses the ValidatePowerbanks code, and the children get their parent link
            // through the Children collection, not a ParentId.
            Permission MobileDevice_ValidateMaterial = new Permission((int)PermissionCode.MobileDevice_ValidatePowerbanks, PermissionCode.MobileDevice_ValidatePowerbanks.ToString(), context.DralaDexId, null)
            {
                ParentId = MobileDeviceConfigurationParentId.Value,
                Children = new List<Permission>
                {
                    new Permission((int)PermissionCode.MobileTasks_ValidateHotspotsPermission, PermissionCode.MobileTasks_ValidateHotspotsPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateInternetPackagesPermission, PermissionCode.MobileTasks_ValidateInternetPackagesPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateRouterPermission, PermissionCode.MobileTasks_ValidateRouterPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateTvStickPermission, PermissionCode.MobileTasks_ValidateTvStickPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateVoiceSMPermission, PermissionCode.MobileTasks_ValidateVoiceSMPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateWifiIndoorPermission, PermissionCode.MobileTasks_ValidateWifiIndoorPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateWifiOutdoorPermission, PermissionCode.MobileTasks_ValidateWifiOutdoorPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateWifiWallmountPermission, PermissionCode.MobileTasks_ValidateWifiWallmountPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateWifiAccessPointPermission, PermissionCode.MobileTasks_ValidateWifiAccessPointPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHetnetManagerPermission, PermissionCode.MobileTasks_ValidateHetnetManagerPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG2612SoundBarPermission, PermissionCode.MobileTasks_ValidateHG2612SoundBarPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG2612STBPermission, PermissionCode.MobileTasks_ValidateHG2612STBPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG2612BebopPermission, PermissionCode.MobileTasks_ValidateHG2612BebopPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG2612MusicLightPermission, PermissionCode.MobileTasks_ValidateHG2612MusicLightPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG2612RouterPermission, PermissionCode.MobileTasks_ValidateHG2612RouterPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG2612AndroidBoxPermission, PermissionCode.MobileTasks_ValidateHG2612AndroidBoxPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG1112SoundBarPermission, PermissionCode.MobileTasks_ValidateHG1112SoundBarPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG1112BebopPermission, PermissionCode.MobileTasks_ValidateHG1112BebopPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG1112MusicLightPermission, PermissionCode.MobileTasks_ValidateHG1112MusicLightPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG1112RouterPermission, PermissionCode.MobileTasks_ValidateHG1112RouterPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHG1112AndroidBoxPermission, PermissionCode.MobileTasks_ValidateHG1112AndroidBoxPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateUSB50Permission, PermissionCode.MobileTasks_ValidateUSB50Permission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateLinkiePermission, PermissionCode.MobileTasks_ValidateLinkiePermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateIP2MeshPermission, PermissionCode.MobileTasks_ValidateIP2MeshPermission.ToString(), context.DralaDexId, null),
                    new Permission((int)PermissionCode.MobileTasks_ValidateHetnetDktt300Permission, PermissionCode.MobileTasks_ValidateHetnetDktt300Permission.ToString(), context.DralaDexId, null),
                }
            };

            // Adding the root also adds its 25 children, giving 26 new rows in that tree.
            await context.Permissions.AddAsync(MobileDevice_ValidateMaterial);
            await context.CommitAsync();

            // Grants the protocol permission, the validation root and all 25 children, which is 27
            // codes; a child added above must also be listed here.
            await MissingRolePermissionsService.AddForAdminRole(context,
               [(int)PermissionCode.Mobile_TaskProtocol,
                (int)PermissionCode.MobileDevice_ValidatePowerbanks,
                (int)PermissionCode.MobileTasks_ValidateHotspotsPermission,
                (int)PermissionCode.MobileTasks_ValidateInternetPackagesPermission,
                (int)PermissionCode.MobileTasks_ValidateRouterPermission,
                (int)PermissionCode.MobileTasks_ValidateTvStickPermission,
                (int)PermissionCode.MobileTasks_ValidateVoiceSMPermission,
                (int)PermissionCode.MobileTasks_ValidateWifiIndoorPermission,
                (int)PermissionCode.MobileTasks_ValidateWifiOutdoorPermission,
                (int)PermissionCode.MobileTasks_ValidateWifiWallmountPermission,
                (int)PermissionCode.MobileTasks_ValidateWifiAccessPointPermission,
                (int)PermissionCode.MobileTasks_ValidateHetnetManagerPermission,
                (int)PermissionCode.MobileTasks_ValidateHG2612SoundBarPermission,
                (int)PermissionCode.MobileTasks_ValidateHG2612STBPermission,
                (int)PermissionCode.MobileTasks_ValidateHG2612BebopPermission,
                (int)PermissionCode.MobileTasks_ValidateHG2612MusicLightPermission,
                (int)PermissionCode.MobileTasks_ValidateHG2612RouterPermission,
                (int)PermissionCode.MobileTasks_ValidateHG2612AndroidBoxPermission,
                (int)PermissionCode.MobileTasks_ValidateHG1112SoundBarPermission,
                (int)PermissionCode.MobileTasks_ValidateHG1112BebopPermission,
                (int)PermissionCode.MobileTasks_ValidateHG1112MusicLightPermission,
                (int)PermissionCode.MobileTasks_ValidateHG1112RouterPermission,
                (int)PermissionCode.MobileTasks_ValidateHG1112AndroidBoxPermission,
                (int)PermissionCode.MobileTasks_ValidateUSB50Permission,
                (int)PermissionCode.MobileTasks_ValidateLinkiePermission,
                (int)PermissionCode.MobileTasks_ValidateIP2MeshPermission,
                (int)PermissionCode.MobileTasks_ValidateHetnetDktt300Permission
                ]);
        }

        /// <summary>
        /// Builds a flat permission named after the enum member and placed under the given parent.
        /// </summary>
        private Permission Create_MobileDeviceTaskPermission(DAOContext context, PermissionCode code, Guid parentId)
        {
            var permCode = (int)code;
            return new Permission(permCode, code.ToString(), context.DralaDexId, null) { ParentId = parentId };
        }
    }
}
