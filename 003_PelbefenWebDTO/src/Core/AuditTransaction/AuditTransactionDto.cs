using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.AuditTransaction
{
	/// <summary>
	/// One audit transaction, which groups the audit details recorded at one operation date.
	/// </summary>
	public class AuditTransactionDto : BaseDto
	{
		/// <summary>
		/// Id of the audiitrail.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Operation date of the audiitrail.
		/// </summary>
		public DateTime OperationDate { get; set; }
	}
}
