/*
 * Audit detail extended with the AuditTransactionDto it belongs to, so both are sent together.
 */
using Pelbefen.Web.DTO.Core.AuditTransaction;

namespace Pelbefen.Web.DTO.Core.AuditDetail
{
	public class AuditDetailWithTransactionDto : AuditDetailDto
	{
		/// <summary>
		/// Related audit transaction.
		/// </summary>
		public AuditTransactionDto AuditTransaction { get; set; }
	}
}
