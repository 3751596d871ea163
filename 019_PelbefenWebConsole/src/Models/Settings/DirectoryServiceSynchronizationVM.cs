/*
 * Turns one synchronization DTO into the row the log grid shows. It reduces the domain controller
 * to its name and parses the stored result JSON into a DirectoryServiceSynchronizationResult.
 */
using Newtonsoft.Json;
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Web.DTO.Settings.Synchronization;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// One directory service synchronization run as the log grid shows it.
    /// </summary>
    public class DirectoryServiceSynchronizationVM
    {
        /// <summary>
        /// Leaves every property at its default.
        /// </summary>
        public DirectoryServiceSynchronizationVM()
        {
        }

        public DirectoryServiceSynchronizationVM(DirectoryServiceSynchronizationDto dto)
        {
            Id = dto.Id;
            DomainControllerId = dto.DomainControllerId;
            // The null-conditional gives a null name, rather than throwing, when the DTO carries
            // no DomainController object.
            DomainControllerName = dto.DomainController?.Name;
            StartDate = dto.StartDate;
            EndDate = dto.EndDate;
            DirectoryServiceSynchronizationConfigurationName = dto.DirectoryServiceSynchronizationConfigurationName;
            // A null or empty result string becomes null without being parsed. Any other text must
            // be valid JSON, because JsonConvert.DeserializeObject throws on malformed input.
            SynchronizationResult = string.IsNullOrEmpty(dto.SynchronizationResult)
                ? null
                : JsonConvert.DeserializeObject<DirectoryServiceSynchronizationResult>(dto.SynchronizationResult);
        }

        public Guid Id { get; set; }
        public Guid? DomainControllerId { get; set; }
        public string? DomainControllerName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string? DirectoryServiceSynchronizationConfigurationName { get; set; }
        public DirectoryServiceSynchronizationResult? SynchronizationResult { get; set; }
    }
}
