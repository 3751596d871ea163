/*
 * Entity classes for a CRU contract and the changes recorded against it. CRUContractEF holds the
 * live contract, and CRUContractChangeEF rows point to it through CRUContractId.
 * CRUContractChangeHistoryEF rows carry the same fields but point to a CRUContractHistoryEF
 * version instead, so each version keeps its own list of changes. The contract reaches its
 * versions through History, but it has no collection of its changes; those are found only from the
 * change side.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// ChangeDate is a DateOnly, so a change carries a day but no time. CRUContractId is a
    /// non-nullable Guid, so every change belongs to exactly one live contract.
    /// </summary>
    public class CRUContractChangeEF : HorizonEntityBase
    {
        public int Index { get; set; }
        public CRUChangeReason ChangeReason { get; set; }
        public DateOnly ChangeDate { get; set; }
        public string? Description { get; set; }
        public Guid CRUContractId { get; set; }

        public CRUContractEF CRUContract { get; set; }
    }

    /// <summary>
    /// Same shape as CRUContractChangeEF, but it is bound to one contract version through
    /// CRUContractHistoryId rather than to the live contract.
    /// </summary>
    public class CRUContractChangeHistoryEF : HorizonEntityBase
    {
        public int Index { get; set; }
        public CRUChangeReason ChangeReason { get; set; }
        public DateOnly ChangeDate { get; set; }
        public string? Description { get; set; }

        public Guid CRUContractHistoryId { get; set; }
        public CRUContractHistoryEF CRUContractHistory { get; set; }
    }

    public class CRUContractEF : HorizonEntityBase
    {
        public string Number { get; set; } //must be unique in institucion
        public Guid? AgreementId { get; set; } //AgreementEF, umowa ramowa
        public string? CRUSystemNumber { get; set; } //CRU number

        public DateOnly DateOfConclusion { get; set; }
        public CRUContractPeriodType PeriodType { get; set; }

        /// <summary>
        /// The term can be held as a start and end date, as a count in PeriodNumber with its unit
        /// in PeriodUnitTime, or as both. All four are nullable, and this class does not tie them
        /// to PeriodType.
        /// </summary>
        public DateOnly? ConclusionDateStart { get; set; }
        public DateOnly? ConclusionDateEnd { get; set; }

        public int? PeriodNumber { get; set; } //how long
        public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }

        public string? JSFPDepartment { get; set; }

        public string Subject { get; set; } //description
        /// <summary>
        /// Subject, SubjectValue and each party share one pattern of three nullable fields: an enum
        /// basis, a free-text basis and an authority. Any of them may be left null.
        /// </summary>
        public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }
        public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }
        public string? SubjectConfidentialityExclusionAuthority { get; set; }

        /// <summary>
        /// Not nullable, so an unset value is stored as 0 rather than as missing.
        /// </summary>
        public decimal SubjectValue { get; set; } //contract value in currency
        public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
        public string? SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }
        public string? SubjectValueConfidentialityExclusionAuthority { get; set; }
        //additional 
        public string SubjectValueDescription { get; set; }

        public bool IsFinancedFromFunds { get; set; } //czy z funduszy UE

        public CRUContractStatus Status { get; set; }
        public DateTime? EndDate { get; set; }

        public string? WithdrawReason { get; set; } //can be here only in case of cancelation without being a document

        public string OxDepartment { get; set; }
        public string? OxLocation { get; set; }
        public OrganizationalStructureEF OxOrganizationalStructure { get; set; }
        public Guid? OxOrganizationalStructureId { get; set; }

        public CRUContractPelbefenStatus OxStatus { get; set; }
        public DateTime? OxStatusChangeDate { get; set; }
        public int? OxOrdinalNumber { get; set; }

        /// <summary>
        /// Nullable and not initialised here, so it is null until loaded or assigned.
        /// </summary>
        public ICollection<CRUContractHistoryEF>? History { get; set; }

        public DateTime? PublishDate { get; set; }
        public UserIdentityEF PublishedByUser { get; set; }

        public Guid? RemovedByUserId { get; set; }
        public virtual UserIdentityEF RemovedByUser { get; set; }

        public DateTime? RemovedDate { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public virtual UserIdentityEF CreatedByUser { get; set; }

        public DateTime? CreatedDate { get; set; }

        public Guid? UpdatedByUserId { get; set; }
        public virtual UserIdentityEF UpdatedByUser { get; set; }

        public DateTime? UpdatedDate { get; set; }
    }
}
