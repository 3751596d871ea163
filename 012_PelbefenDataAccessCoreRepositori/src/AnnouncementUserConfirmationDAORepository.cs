/*
 * Repository for the records of users confirming announcements, with one lookup by announcement
 * and user on top of the shared CRUD base.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AnnouncementUserConfirmationDAORepository : CRUDDAORepository<AnnouncementUserConfirmationDO, AnnouncementUserConfirmationEF>
    {
        public AnnouncementUserConfirmationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AnnouncementUserConfirmationEF> GetEntityRepository()
        {
            return _context.AnnouncementUserConfirmation;
        }

        /// <summary>
        /// Returns every confirmation row for this announcement and user pair. An empty result
        /// means the user has not confirmed.
        /// </summary>
        public virtual Task<DataAccessResult<AnnouncementUserConfirmationDO>> GetForAnnouncementAndUser(Guid announcementId, Guid userId)
        {
            var query = _context.AnnouncementUserConfirmation
                .Where(x => x.AnnouncementId == announcementId && x.UserId == userId);

            // A new, empty DataQuery is passed, so no caller's filter, sort or paging is applied
            // to the lookup.
            return GetAllAsync(query, new DataQuery());
        }
    }
}
