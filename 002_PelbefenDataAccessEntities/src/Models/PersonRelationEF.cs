/*
 * Attaches an optional file to a required person, with a non-nullable creation time.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class PersonRelationEF : HorizonEntityBase
    {
        public Guid PersonId { get; set; }
        public PersonEF Person { get; set; }

        public Guid? FileAttachmentId { get; set; }

        public FileResourceEF FileAttachment { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
