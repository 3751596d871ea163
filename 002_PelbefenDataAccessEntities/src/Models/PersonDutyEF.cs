/*
 * Records a person's duty period; PersonId is required, while DutyEnd may be null.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class PersonDutyEF : HorizonEntityBase
	{
		public PersonEF Person { get; set; }
		public Guid PersonId { get; set; }
		public DateTime DutyStart { get; set; }
		public DateTime? DutyEnd { get; set; }
		public string Comment { get; set; }
	}
}
