/*
 * Repository for the links between announcements and organizational structures. It maps
 * AnnouncementOrganizationalStructureDO to its EF entity over the shared CRUD base and adds no
 * queries of its own.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AnnouncementOrganizationalStructureDAORepository : CRUDDAORepository<AnnouncementOrganizationalStructureDO, AnnouncementOrganizationalStructureEF>
    {
        public AnnouncementOrganizationalStructureDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Names the AnnouncementOrganizationalStructure set as the one this repository reads and
        /// writes.
        /// </summary>
        protected override DbSet<AnnouncementOrganizationalStructureEF> GetEntityRepository()
        {
            return _context.AnnouncementOrganizationalStructure;
        }
    }
}
