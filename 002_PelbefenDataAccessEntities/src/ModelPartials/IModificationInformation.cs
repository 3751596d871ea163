namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// Creation and update stamps that EntityContext.SaveChangesAsync fills in for added and modified rows.
/// </summary>
public interface IModificationInformation
{
    string CreatedBy { get; set; }
    Guid? CreatedByUserId { get; set; }
    DateTime CreatedDate { get; set; }

    string UpdatedBy { get; set; }
    Guid? UpdatedByUserId { get; set; }
    DateTime UpdatedDate { get; set; }
}
