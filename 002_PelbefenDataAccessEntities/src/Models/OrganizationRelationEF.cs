/*
 * Attaches an organization to a cost center, an SLA contract and a billing rate. Each key is
 * nullable, so a row may carry any subset of these links.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class OrganizationRelationEF : HorizonEntityBase
    {
        public Guid? OrganizationId { get; set; }
        public Guid? CostCenterId { get; set; }
        public Guid? SLAContractId { get; set; }
        public Guid? OrganizationContractBillingRateId { get; set; }
        public DateTime? CreatedDate { get; set; }

        public CostCenterEF CostCenter { get; set; }
        public OrganizationEF Organization { get; set; }
        /// <summary>
        /// The contract is stored as a DocumentEF rather than a dedicated contract type.
        /// </summary>
        public DocumentEF SLAContract { get; set; }
        public OrganizationContractBillingRateEF OrganizationContractBillingRate { get; set; }
    }
}
