/*
 * Read model of one synchronization run, with nullable links to its domain controller and its
 * configuration.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.DomainController;

namespace Pelbefen.Web.DTO.Settings.Synchronization;

/// <summary>
/// One run of a directory service synchronization and its result.
/// </summary>
public class DirectoryServiceSynchronizationDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DomainControllerDto? DomainController { get; set; }
    public DateTime StartDate { get; set; }
    /// <summary>
    /// EndDate is nullable while StartDate is not, so a run can be recorded with a start time and
    /// no end time yet.
    /// </summary>
    public DateTime? EndDate { get; set; }
    public string? SynchronizationResult { get; set; }
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
    public string? DirectoryServiceSynchronizationConfigurationName { get; set; }
}
