/*
 * Records an SLAStatus value with its CreatedDate for one issue SLA; many rows can share one
 * IssueSLAId.
 */
using System;
using Pelbefen.Shared;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueSLAHistoryEF : HorizonEntityBase
    {
        public int SLAStatus { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid IssueSLAId { get; set; }

        public IssueSLAEF IssueSLA { get; set; }
    }
}
