/*
 * Holds one versioned snapshot of a CRUContract. It links back to its parent through CRUContractId
 * and the CRUContract navigation, and Version numbers the snapshot. It has no behaviour of its
 * own. Party and change history rows hang off it as lists that start empty rather than null, so a
 * fresh instance can take additions at once.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities;

public class CRUContractHistory : BaseModel
{
  public Guid CRUContractId { get; set; }
  public CRUContract CRUContract { get; set; }

  /// <summary>
  /// Version has no default or check here, and this class does not keep it unique or increasing per
  /// CRUContractId.
  /// </summary>
  public int Version { get; set; }

  public string? Number { get; set; }
  public Guid? AgreementId { get; set; }

  public DateOnly DateOfConclusion { get; set; }
  public CRUContractPeriodType PeriodType { get; set; }
  public DateOnly? ConclusionDateStart { get; set; }
  public DateOnly? ConclusionDateEnd { get; set; }

  public int? PeriodNumber { get; set; }
  public CRUContractPeriodUnitType? PeriodUnitTime { get; set; }

  public string? JSFPDepartment { get; set; }

  public string? Subject { get; set; }
  public CRUContractDislocureType? SubjectConfidentialityExclusionLegalBasis { get; set; }
  /// <summary>
  /// The Other and Authority strings sit beside the optional legal-basis enum, and this class does
  /// not require them to be set together.
  /// </summary>
  public string? SubjectConfidentialityExclusionLegalBasisOther { get; set; }
  public string? SubjectConfidentialityExclusionAuthority { get; set; }

  public decimal SubjectValue { get; set; }
  public CRUContractDislocureType? SubjectValueConfidentialityExclusionLegalBasis { get; set; }
  public string? SubjectValueConfidentialityExclusionLegalBasisOther { get; set; }
  public string? SubjectValueConfidentialityExclusionAuthority { get; set; }
  public string? SubjectValueDescription { get; set; }

  public bool IsFinancedFromFunds { get; set; }

  public CRUContractStatus Status { get; set; }
  public DateTime? EndDate { get; set; }

  public string? OxDepartment { get; set; }
  public Guid? OxOrganizationalStructureId { get; set; }
  public CRUContractPelbefenStatus OxStatus { get; set; }
  public DateTime? OxStatusChangeDate { get; set; }

  public string? Reason { get; set; }

  public Guid? CreatedByUserId { get; set; }
  public UserIdentity? CreatedByUser { get; set; }
  /// <summary>
  /// CreatedDate is non-nullable, so an instance that is never assigned one holds DateTime's
  /// default value.
  /// </summary>
  public DateTime CreatedDate { get; set; }

  public List<CRUContractPartyHistory> Parties { get; set; } = new List<CRUContractPartyHistory>();
  public List<CRUContractChangeHistory> Changes { get; set; } = new List<CRUContractChangeHistory>();
}
