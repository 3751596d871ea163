/*
 * Describes a warehouse with a code, a default flag, and a name and description held as
 * Translation references by id. It also carries audit fields for creation, update and removal.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.Domain.Entities.Warehouses;

public class Warehouse : BaseModel
{
  public Translation? Name { get; set; }
  public Guid? NameId { get; set; }

  public Translation? Description { get; set; }
  public Guid? DescriptionId { get; set; }

  public string Code { get; set; }

  public bool IsDefault { get; set; }


  public string? CreatedBy { get; set; }
  public Guid? CreatedByUserId { get; set; }
  public DateTime CreatedDate { get; set; }

  public string? UpdatedBy { get; set; }
  public Guid? UpdatedByUserId { get; set; }
  public DateTime UpdatedDate { get; set; }

  /// <summary>
  /// RemovedDate is the only nullable audit date, so null marks a warehouse with no recorded
  /// removal.
  /// </summary>
  public string? RemovedBy { get; set; }
  public Guid? RemovedByUserId { get; set; }
  public DateTime? RemovedDate { get; set; }
}
