/*
 * Gives one on/off switch per object kind. As plain bools they default to false, so any kind a
 * client omits stays off.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration
{
    public class DirectoryServiceObjectsSynchronizeDto
    {
        public bool SynchronizeOUs { get; set; }
        public bool SynchronizePersons { get; set; }
        public bool SynchronizeWorkstations { get; set; }
        public bool SynchronizeUserGroups { get; set; }
        public bool SynchronizeConfigurationItems { get; set; }
    }
}
