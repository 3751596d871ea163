using Pelbefen.Web.DTO.Core.AuditDetail;

namespace Pelbefen.Web.DTO.Core.AuditTransaction
{
	/// <summary>
	/// Audit transaction that carries its audit details, each one a single changed column.
	/// </summary>
	public class AuditTransactionWithDetailsDto : AuditTransactionDto
	{
		/// <summary>
		/// Collection of related audiit details.
		/// </summary>
		public ICollection<AuditDetailDto> AuditDetails { get; set; }
	}
}
