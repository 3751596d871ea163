/*
 * Lists Jira issue priorities as DTOs whose names are translated, and looks up a single priority's
 * name in a given language. GetAllForListAsync builds a query over the priority set, sorts it by
 * JiraId, and passes it to GetForListResult. GetForListResult adds the name navigation paths to
 * the data query, runs the inherited GetAllAsync, and converts each entity to a list DTO. Name
 * text follows the context's user language in the list and the caller's language in the single
 * lookup.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.JiraIssueStatus;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class JiraIssuePriorityDAORepository : JiraDAORepository<JiraIssuePriority, JiraIssuePriorityEF>
    {
        public JiraIssuePriorityDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<JiraIssuePriorityEF> GetEntityRepository()
        {
            return _context.JiraIssuePriority;
        }
        /// <summary>
        /// Starts from the whole priority set with no filter applied.
        /// </summary>
        private IQueryable<JiraIssuePriorityEF> CreateBaseQueryForGetAll(DataQuery dataQuery)
        {
            IQueryable<JiraIssuePriorityEF> query = this.GetEntityRepository();

            return query;
        }


        public async Task<DataAccessResult<JiraIssuePriorityListDto>> GetAllForListAsync(DataQuery dataQuery)
        {
            var query = this.CreateBaseQueryForGetAll(dataQuery);
            // Sorting by JiraId fixes the order in which the list comes back.
            query = query.OrderBy(x => x.JiraId);
            return await GetForListResult(query, dataQuery);
        }


        private async Task<DataAccessResult<JiraIssuePriorityListDto>> GetForListResult(IQueryable<JiraIssuePriorityEF> q, DataQuery dataQuery)
        {
            // Registers Name and then its nested Entries path on the caller's data query, which is
            // changed in place, because the conversion below reads text from those entries.
            dataQuery.AddWith(nameof(JiraIssuePriorityEF.Name));
            dataQuery.AddWith($"{nameof(JiraIssuePriorityEF.Name)}.{nameof(TranslationEF.Entries)}");
            var result = (await this.GetAllAsync(q, dataQuery)).Convert(x => new JiraIssuePriorityListDto()
            {
                Id = x.Id,
                Name = x.Name?.GetText(_context.UserLanguage),
                JiraId = x.JiraId,
            });
            return result;
        }

        /// <summary>
        /// Uses the language passed in rather than the context's user language, and yields null
        /// when no priority has this id.
        /// </summary>
        public Task<string?> GetJiraPriorityName(Guid id, LanguageCode userLanguage)
        {
            return this.GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.Name.Entries.First(x => (int)x.LanguageCode == (int)userLanguage))
                .Select(x => x.Text)
                .FirstOrDefaultAsync();
        }
    }
}
