/*
 * Holds one filter string per object kind: OUs, users, computers, groups, domains and
 * configuration items; none is parsed here.
 */
namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceObjectFilters
    {
        public string FilterOUs { get; set; }
        public string FilterUsers { get; set; }
        public string FilterComputers { get; set; }
        public string FilterGroups { get; set; }
        public string FilterDomains { get; set; }
        public string FilterConfigurationItems { get; set; }
    }
}
