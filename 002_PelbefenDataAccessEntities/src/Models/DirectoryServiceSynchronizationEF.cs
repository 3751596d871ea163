/*
 * One synchronization run record. StartDate is required, while EndDate and SynchronizationResult
 * are nullable, so a row can be stored before either is set. The run may point to its domain
 * controller and to the configuration it used, and both keys are nullable.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DirectoryServiceSynchronizationEF : HorizonEntityBase
    {
        public virtual DomainControllerEF DomainController { get; set; }
        public Guid? DomainControllerId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string? SynchronizationResult { get; set; }
        public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
        public DirectoryServiceSynchronizationConfigurationEF DirectoryServiceSynchronizationConfiguration { get; set; }
    }

}
