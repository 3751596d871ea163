using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.Core.AuditLogon
{
	/// <summary>
	/// One sign-in attempt, failed or successful. UserId is nullable and EnteredLogin keeps the raw
	/// text, so attempts that match no user can still be stored; SessionEndTime stays null while
	/// the session is open.
	/// </summary>
	public class AuditLogonDto : BaseDto
	{
		/// <summary>
		/// Login's user.
		/// </summary>
		public PersonDto User { get; set; }

		/// <summary>
		/// Login's userId.
		/// </summary>
		public Guid? UserId { get; set; }

		/// <summary>
		/// The login the user entered to try and logon.
		/// </summary>
		public string EnteredLogin { get; set; }

		/// <summary>
		/// Timestamp when the session has been started.
		/// </summary>
		public DateTime SessionStartTime { get; set; }

		/// <summary>
		/// Timestamp when the session has been ended.
		/// </summary>
		public DateTime? SessionEndTime { get; set; }

		/// <summary>
		/// IP address of the client tat tried to log on.
		/// </summary>
		public string IPAddress { get; set; }

		/// <summary>
		/// User agent of the client that tried to log on.
		/// </summary>
		public string UserAgent { get; set; }

		/// <summary>
		/// Whether login attempt was successful or not.
		/// </summary>
		public bool IsSuccesfull { get; set; }

		/// <summary>
		/// Whether the loggon is yet currently still active or not.
		/// </summary>
		public bool CurrentlyConnected { get; set; }
	}
}
