using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Product.Commands;

/// <summary>
/// Soft delete; RemovedDate and RemovedByUserId are filled in by the handler.
/// </summary>
public class DeleteProductCommand : DeleteCommand
{
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedByUserId { get; set; }
}
