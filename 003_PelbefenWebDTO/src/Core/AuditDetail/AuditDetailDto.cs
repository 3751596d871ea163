using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.AuditDetail
{
	/// <summary>
	/// One changed column of one record. OldValue and NewValue are kept as strings, so any column
	/// type fits, and either may be null, for example on insert or delete.
	/// </summary>
	public class AuditDetailDto : BaseDto
	{
		/// <summary>
		/// Id of the audit detail.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Modified table of the audit detail.
		/// </summary>
		public string? ModifiedTable { get; set; }

		/// <summary>
		/// Modified column of the audit detail.
		/// </summary>
		public string? ModifiedColumn { get; set; }

		/// <summary>
		/// Modified record id of the audit detail.
		/// </summary>
		public Guid ModifiedRecord { get; set; }

		/// <summary>
		/// Old value of the audit detail.
		/// </summary>
		public string? OldValue { get; set; }

		/// <summary>
		/// New value of the audit detail.
		/// </summary>
		public string? NewValue { get; set; }
	}
}
