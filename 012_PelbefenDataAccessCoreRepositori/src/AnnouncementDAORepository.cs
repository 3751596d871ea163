/*
 * Builds announcement queries narrowed to what a caller may see and passes them to the base
 * GetAllAsync together with the caller's DataQuery. Every read applies
 * AnnouncementAccessibleSpecification built from the caller's access levels. The user-facing reads
 * also require the announcement to be inside its publish window and to match the user's
 * conditional groups, user groups and organizational structures. EditAsync works on a tracked
 * entity and does not save it.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Announcement;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AnnouncementDAORepository : CRUDDAORepository<AnnouncementDO, AnnouncementEF>
    {
        public AnnouncementDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<AnnouncementEF> GetEntityRepository()
        {
            return _context.Announcement;
        }

        public  Task<DataAccessResult<AnnouncementDO>> GetAllAsync(DataQuery dataQuery, List<AnnouncementDataAccessLevel> accessLevels)
        {
            // The specification is turned into an expression so it can be applied as a Where on
            // the database query.
            var expression = new AnnouncementAccessibleSpecification(accessLevels).ToExpression();
            var query = _context.Announcement
                .Where(expression);

            return base.GetAllAsync(query, dataQuery);
        }

        public virtual  Task<DataAccessResult<AnnouncementDO>> GetAllRequiringConfirmationForUser(Guid userId, List<Guid> userConditionalGroupId, List<Guid> userGroupIds, List<Guid> userOrganizationalStructureIds, DataQuery query, List<AnnouncementDataAccessLevel> accessLevels)
        {
            // Keeps announcements that need confirmation, that this user has not yet confirmed,
            // and that are inside their window: PublishDate is null or past, and ExpirationDate is
            // null or in the future, judged by local DateTime.Now. An announcement with no
            // conditional groups passes. Otherwise one of its groups must be in the user's list; a
            // null group id is compared as Guid.Empty. For example, with links A and B, a user in
            // B passes and a user only in C is excluded.
            var queryable = _context.Announcement
                .Where(x => x.ConfirmationRequired && !x.Confirmations.Any(y => y.UserId == userId) && 
                (x.PublishDate == null || x.PublishDate <= DateTime.Now) &&
                (x.ExpirationDate == null || x.ExpirationDate > DateTime.Now) && (!x.AnnouncementUserConditionalGroups.Any() 
                || x.AnnouncementUserConditionalGroups.Any(y => userConditionalGroupId.Contains(y.UserConditionalGroupId ?? Guid.Empty))));
            
            // These two filters always apply here, so a user with an empty userGroupIds or
            // userOrganizationalStructureIds list sees only announcements with no such targeting.
            queryable = queryable.Where(x => !x.AnnouncementUserGroups.Any() ||  x.AnnouncementUserGroups.Any(g => userGroupIds.Contains(g.UserGroupId ?? Guid.Empty)) );
            queryable = queryable.Where(x => !x.AnnouncementOrganizationalStructures.Any() ||  x.AnnouncementOrganizationalStructures.Any(g => userOrganizationalStructureIds.Contains(g.OrganizationalStructureId ?? Guid.Empty))) ;

            // The access-level restriction is applied last, on top of the targeting filters.
            var expression = new AnnouncementAccessibleSpecification(accessLevels).ToExpression();
            queryable = queryable.Where(expression);

            return base.GetAllAsync(queryable, query);
        }
        /// <summary>
        /// Uses the same publish window and conditional group rule as the confirmation query, but
        /// selects by widget definition and has no confirmation condition.
        /// </summary>
        public virtual  Task<DataAccessResult<AnnouncementDO>> GetAllActiveForWidgetAsync(Guid widgetDefinitionId, List<Guid> userConditionalGroupId, List<Guid> userGroupIds, List<Guid> userOrganizationalStructureIds ,DataQuery query, List<AnnouncementDataAccessLevel> accessLevels)
        {
            var queryable = _context.Announcement
                .Where(x => x.WidgetDefinitionId == widgetDefinitionId &&              
                (x.PublishDate == null || x.PublishDate <= DateTime.Now) &&
                (x.ExpirationDate == null || x.ExpirationDate > DateTime.Now)
                && (!x.AnnouncementUserConditionalGroups.Any() 
                || x.AnnouncementUserConditionalGroups.Any(y => userConditionalGroupId.Contains(y.UserConditionalGroupId ?? Guid.Empty))));
            
            // An empty list skips the filter, so announcements aimed at user groups or
            // organizational structures are not excluded for such a user. The confirmation query,
            // by contrast, keeps only untargeted announcements in that case.
            if(userGroupIds.Any())
                queryable = queryable.Where(x => !x.AnnouncementUserGroups.Any() ||  x.AnnouncementUserGroups.Any(g => userGroupIds.Contains(g.UserGroupId ?? Guid.Empty)) );
            if(userOrganizationalStructureIds.Any())
                queryable = queryable.Where(x => !x.AnnouncementOrganizationalStructures.Any() ||  x.AnnouncementOrganizationalStructures.Any(g => userOrganizationalStructureIds.Contains(g.OrganizationalStructureId ?? Guid.Empty))) ;

            var expression = new AnnouncementAccessibleSpecification(accessLevels).ToExpression();
            queryable = queryable.Where(expression);

            return base.GetAllAsync(queryable, query);
        }
        
        public async Task EditAsync(AnnouncementDO dao, List<Guid> userConditionalGroupIds)
        {
            // The Include loads the conditional group links so that Clear removes the loaded rows.
            // If no announcement has dao.Id, entity is null and the next line throws. Nothing is
            // saved here, so the changes persist only when the context is saved.
            var entity = await _context.Announcement.Include(x => x.AnnouncementUserConditionalGroups).FirstOrDefaultAsync(x => x.Id == dao.Id);

            entity.AnnouncementUserConditionalGroups.Clear();

            MapDAOToEntity(dao, entity);
        }

        /// <summary>
        /// Adds nothing to the base mapping; it only calls it.
        /// </summary>
        public override void MapDAOToEntity(AnnouncementDO dao, AnnouncementEF entity)
        {
            base.MapDAOToEntity(dao, entity);

        }
    }
}
