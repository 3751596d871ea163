/*
 * Repository for the links between announcements and user conditional groups. It adds nothing
 * beyond the shared CRUD base and the set it is bound to.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Announcement;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AnnouncementUserConditionalGroupDAORepository : CRUDDAORepository<AnnouncementUserConditionalGroupDO, AnnouncementUserConditionalGroupEF>
    {
        public AnnouncementUserConditionalGroupDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Binds this repository to the AnnouncementUserConditionalGroup set.
        /// </summary>
        protected override DbSet<AnnouncementUserConditionalGroupEF> GetEntityRepository()
        {
            return _context.AnnouncementUserConditionalGroup;
        }
    }
}
