/*
 * Records a duty period for a person, with a start, an optional end and a comment. Both
 * constructors assign a new Guid. The command constructor copies PersonId, the dates and the
 * comment, and leaves the Person navigation unset.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Commands;
using System;

namespace Pelbefen.Domain.Entities.PersonDuties
{
    public class PersonDuty : BaseModel
    {
        public Person Person { get; set; }
        public Guid PersonId { get; set; }
        public DateTime DutyStart { get; set; }
        public DateTime? DutyEnd { get; set; }
        public string Comment { get; set; }



        public PersonDuty()
        {
            Id = System.Guid.NewGuid();
        }

        public PersonDuty(CreatePersonDutyCommand c)
        {
            Id = System.Guid.NewGuid();
            PersonId = c.PersonId;
            DutyStart = c.DutyStart;
            DutyEnd = c.DutyEnd;
            Comment = c.Comment;
        }
    }
}
