/*
 * Records one absence of a person, with a required absence type, an optional substitute, a comment
 * and both the creator's name and user link.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class PersonAbsenceEF : HorizonEntityBase
	{
		public PersonEF Person { get; set; }
		public Guid PersonId { get; set; }
		public DateTime AbsenceStart { get; set; }
		/// <summary>
		/// Nullable, so an absence can be stored without an end.
		/// </summary>
		public DateTime? AbsenceEnd { get; set; }
		public PersonAbsenceTypeEF AbsenceType { get; set; }
		public Guid AbsenceTypeId { get; set; }
		public PersonEF Substitute { get; set; }
		public Guid? SubstituteId { get; set; }
		public string Comment { get; set; }
		public string CreatedBy { get; set; }
		public Guid? CreatedByUserId { get; set; }
        public UserIdentityEF CreatedByUser { get; set; }
		public DateTime CreatedDate { get; set; }
	}
}
