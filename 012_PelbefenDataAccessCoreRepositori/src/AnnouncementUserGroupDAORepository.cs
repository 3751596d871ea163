/*
 * Repository for the links between announcements and user groups. It adds nothing beyond the
 * shared CRUD base and the set it is bound to.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AnnouncementUserGroupDAORepository : CRUDDAORepository<AnnouncementUserGroupDO, AnnouncementUserGroupEF>
    {
        public AnnouncementUserGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Binds this repository to the AnnouncementUserGroup set.
        /// </summary>
        protected override DbSet<AnnouncementUserGroupEF> GetEntityRepository()
        {
            return _context.AnnouncementUserGroup;
        }
    }
}
