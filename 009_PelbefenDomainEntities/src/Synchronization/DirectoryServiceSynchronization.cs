/*
 * Records one synchronization run: the domain controller, a required start time, an optional end
 * and result text, and the configuration's Id and name kept as plain values instead of an object
 * reference.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataSources;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceSynchronization : BaseModel
    {
        public DomainController DomainController { get; set; }
        public Guid? DomainControllerId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string? SynchronizationResult { get; set; }
        public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
        public string? DirectoryServiceSynchronizationConfigurationName { get; set; }
    }
}
