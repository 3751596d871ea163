using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.DTO.Core.Role;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// The directory synchronization configuration page: the configuration and the roles its
    /// OU and group role mappings can pick.
    /// </summary>
    public class DirectoryServiceSynchronizationConfigurationPageVM
    {
        public DirectoryServiceSynchronizationConfigurationPageVM()
        {
            Config = new DirectoryServiceSynchronizationConfigurationVM();
        }

        public DirectoryServiceSynchronizationConfigurationPageVM(DirectoryServiceSynchronizationConfigurationDto dto, IMapper mapper)
        {
            Config = mapper.Map<DirectoryServiceSynchronizationConfigurationVM>(dto);
        }

        public DirectoryServiceSynchronizationConfigurationVM Config { get; set; }

        /// <summary>
        /// Roles as value (id) and text (name); filled by UpdateUserRoles.
        /// </summary>
        public List<SelectListItem> UserRoleList { get; set; } = new();

        public void UpdateUserRoles(IEnumerable<RoleDto> roles)
        {
            UserRoleList = (roles ?? Enumerable.Empty<RoleDto>())
                .Select(x => new SelectListItem(x.Name, x.Id.ToString()))
                .ToList();
        }
    }
}
