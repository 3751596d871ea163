/*
 * Holds one LDAP filter string for each kind of directory object. None of these properties is
 * required or validated, so any of them may arrive empty or null from the settings form.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// The LDAP filters that select each kind of directory object to synchronize.
    /// </summary>
    public class DirectoryServiceObjectFiltersVM
    {
        [Display(Name = "Organizational units filter")]
        public string FilterOUs { get; set; }

        [Display(Name = "Users filter")]
        public string FilterUsers { get; set; }

        [Display(Name = "Computers filter")]
        public string FilterComputers { get; set; }

        [Display(Name = "Groups filter")]
        public string FilterGroups { get; set; }

        [Display(Name = "Domains filter")]
        public string FilterDomains { get; set; }

        [Display(Name = "Configuration items filter")]
        public string FilterConfigurationItems { get; set; }
    }
}
