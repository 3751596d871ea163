/*
 * Ties an organization to a cost center, an SLA contract document and a contract billing rate.
 * Each link uses a nullable id with a matching navigation property, and there is an optional
 * creation date.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Domain.Entities.Organizations
{
    public class OrganizationRelation : BaseModel
    {

		public Guid? OrganizationId { get; set; }
		public Guid? CostCenterId { get; set; }
		public Guid? SLAContractId { get; set; }
		public Guid? OrganizationContractBillingRateId { get; set; }


		public DateTime? CreatedDate { get; set; }


		public CostCenter CostCenter { get; set; }
        public Organization Organization { get; set; }

        public Core.Documents.Document SLAContract { get; set; }
        public OrganizationContractBillingRate OrganizationContractBillingRate { get; set; }
	}
}
