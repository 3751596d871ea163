/*
 * A stored version of a CRU contract, linked to the live CRUContractEF by CRUContractId and listed
 * in that contract's History. It repeats the contract's fields and adds a Version number, a
 * Reason, and its own Parties and Changes collections of history rows, so parties and changes can
 * be read as they stood for that version. It has no CRUSystemNumber, WithdrawReason, OxLocation,
 * OxOrdinalNumber, publish or remove fields, so those values are not kept per version.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class CRUContractHistoryEF : HorizonEntityBase
    {
        public Guid CRUContractId { get; set; }
        public CRUContractEF CRUContract { get; set; }

        /// <summary>
        /// Nothing in this class assigns Version, so a row left unset has 0.
        /// </summary>
        public int Version { get; set; }

        //purchase order or agreement
        public string Number { get; set; } //must be unique in institucion
        public Guid? AgreementId { get; set; } //AgreementEF, umowa ramowa

        public DateOnly DateOfConclusion { get; set; }
        public CRUContractPeriodType PeriodType { get; set; }

        public DateOnly? ConclusionDateStart { get; set; }
        public DateOnly? ConclusionDateEnd { get; set; }

        public int? PeriodNumber { get; set; } //how long
        public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }

        public string? JSFPDepartment { get; set; }

        public string Subject { get; set; }
        public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }
        public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }
        public string? SubjectConfidentialityExclusionAuthority { get; set; }

        public decimal SubjectValue { get; set; } //contract value in currency
        public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
        public string? SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }
        public string? SubjectValueConfidentialityExclusionAuthority { get; set; }
        //additional 
        public string SubjectValueDescription { get; set; }

        public bool IsFinancedFromFunds { get; set; } //czy z funduszy UE

        /// <summary>
        /// Both collections are nullable and not initialised here, so they stay null unless loaded
        /// or assigned.
        /// </summary>
        public ICollection<CRUContractPartyHistoryEF>? Parties { get; set; }
        public ICollection<CRUContractChangeHistoryEF>? Changes { get; set; }

        public CRUContractStatus Status { get; set; }
        public DateTime? EndDate { get; set; }

        public string OxDepartment { get; set; }
        public Guid? OxOrganizationalStructureId { get; set; }

        public CRUContractPelbefenStatus OxStatus { get; set; }
        public DateTime? OxStatusChangeDate { get; set; }

        public string? Reason { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public virtual UserIdentityEF? CreatedByUser { get; set; }
        /// <summary>
        /// Unlike CreatedDate on CRUContractEF, this one is not nullable, so an unset value becomes
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CreatedDate { get; set; }
    }
}
