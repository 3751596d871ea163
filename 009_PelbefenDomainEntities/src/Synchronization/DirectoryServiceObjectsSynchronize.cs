/*
 * Five switches choosing which object kinds a synchronization covers; all default to false, so a
 * new instance selects none.
 */
namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceObjectsSynchronize
    {
        public bool SynchronizeOUs { get; set; }
        public bool SynchronizePersons { get; set; }
        public bool SynchronizeWorkstations { get; set; }
        public bool SynchronizeUserGroups { get; set; }
        public bool SynchronizeConfigurationItems { get; set; }
    }
}
