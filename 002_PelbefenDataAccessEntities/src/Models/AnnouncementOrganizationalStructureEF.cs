/*
 * Join row linking one announcement, which is required, to an optional organizational structure.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class AnnouncementOrganizationalStructureEF : HorizonEntityBase
    {
        public Guid AnnouncementId { get; set; }
        public AnnouncementEF Announcement { get; set; }

        public Guid? OrganizationalStructureId { get; set; }
        public OrganizationalStructureEF OrganizationalStructure { get; set; }
    }
}
