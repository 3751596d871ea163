/*
 * Holds one filter string for each object kind: OUs, users, computers, groups, domains and
 * configuration items. Like both synchronization commands, it carries the SanitizeIgnore
 * attribute.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    using Pelbefen.Shared;

    [SanitizeIgnore]
    public class DirectoryServiceObjectFiltersDto
    {
        public string FilterOUs { get; set; }
        public string FilterUsers { get; set; }
        public string FilterComputers { get; set; }
        public string FilterGroups { get; set; }
        public string FilterDomains { get; set; }
        public string FilterConfigurationItems { get; set; }
    }
}
