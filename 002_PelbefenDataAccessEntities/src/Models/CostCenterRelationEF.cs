/*
 * Links one cost center to one stored file. Both keys are nullable, so a row may hold either side
 * alone, and CreatedDate is optional.
 */
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class CostCenterRelationEF : HorizonEntityBase
    {
        public Guid? CostCenterId { get; set; }
        public Guid? FileAttachmentId { get; set; }
        public DateTime? CreatedDate { get; set; }
        public virtual CostCenterEF? CostCenter { get; set; }
        public virtual FileResourceEF FileAttachment { get; set; }
    }
}
