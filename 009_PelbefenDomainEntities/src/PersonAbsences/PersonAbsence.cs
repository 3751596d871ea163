/*
 * Holds the entities for a person's absence: the absent person, a start and an optional end, an
 * absence type, an optional substitute and a comment, plus creation audit fields. Both
 * PersonAbsence constructors assign a fresh Guid. The command constructor copies only the
 * command's ids, dates and comment, leaving the navigation properties, CreatedBy, CreatedByUserId
 * and CreatedDate unset. PersonAbsenceType supplies translated name and description references for
 * a type, keeps the older string columns marked obsolete, and has an optional system type code.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Y = Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using System;
using System.Security.Policy;

namespace Pelbefen.Domain.Entities.PersonAbsences
{
    public class PersonAbsence : BaseModel
    {
        public Person Person { get; set; }
        public Guid PersonId { get; set; }
        public DateTime AbsenceStart { get; set; }
        public DateTime? AbsenceEnd { get; set; }
        public PersonAbsenceType AbsenceType { get; set; }
        public Guid AbsenceTypeId { get; set; }
        public Person Substitute { get; set; }
        public Guid? SubstituteId { get; set; }
        public string Comment { get; set; }
        public string CreatedBy { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedDate { get; set; }


        public PersonAbsence()
        {
            Id = System.Guid.NewGuid();
        }

        /// <summary>
        /// Y is an alias for the same commands namespace that is also imported directly above.
        /// </summary>
        public PersonAbsence(Y.CreatePersonAbsenceCommand c)
        {
            Id = System.Guid.NewGuid();
            PersonId = c.PersonId;
            AbsenceStart = c.AbsenceStart;
            AbsenceEnd = c.AbsenceEnd;
            AbsenceTypeId = c.AbsenceTypeId;
            SubstituteId = c.SubstituteId;
            // Person, AbsenceType and Substitute stay null here; only their ids are stored.
            Comment = c.Comment;
        }

    }

    public class PersonAbsenceType: BaseModel
    {
        [Obsolete("Use NameId instead")]
        public string NameOld { get; set; }
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        [Obsolete("Use DescriptionId instead")]
        public string DescriptionOld { get; set; }
        public Translation Description { get; set; }
        public Guid? DescriptionId { get; set; }
        public PersonAbsenceTypeCode? SystemTypeCode { get; set; }
    }
}
