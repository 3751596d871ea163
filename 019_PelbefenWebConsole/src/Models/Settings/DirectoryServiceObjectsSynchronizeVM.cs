/*
 * Holds one switch for each kind of directory object the synchronization brings in. All of them
 * default to false, so a newly created model synchronizes nothing until the form turns the
 * switches on.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Which kinds of directory objects a synchronization brings in.
    /// </summary>
    public class DirectoryServiceObjectsSynchronizeVM
    {
        [Display(Name = "Synchronize organizational units")]
        public bool SynchronizeOUs { get; set; }

        [Display(Name = "Synchronize persons")]
        public bool SynchronizePersons { get; set; }

        [Display(Name = "Synchronize workstations")]
        public bool SynchronizeWorkstations { get; set; }

        [Display(Name = "Synchronize user groups")]
        public bool SynchronizeUserGroups { get; set; }

        [Display(Name = "Synchronize configuration items")]
        public bool SynchronizeConfigurationItems { get; set; }
    }
}
