/*
 * Looks up Jira projects by Jira id or key, and lists them for display. Each lookup filters the
 * project set, projects a single column and takes the first match. The list path passes the whole
 * set and the caller's DataQuery to the inherited GetAllAsync, then reshapes each row for display.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.JiraProject;
using Microsoft.EntityFrameworkCore;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class JiraProjectDAORepository(EntityContext context, IMapper mapper) : JiraDAORepository<JiraProject, JiraProjectEF>(context, mapper)
    {
        public Task<string?> GetProjectName(string projectId) => GetEntityRepository().Where(x => x.JiraId == projectId).Select(x => x.Name).FirstOrDefaultAsync();
        public Task<string?> GetProjectIdByKey(string projectKey) => GetEntityRepository().Where(x => x.Key == projectKey).Select(x => x.JiraId).FirstOrDefaultAsync();
        /// <summary>
        /// Guid is a value type, so an unknown key yields Guid.Empty rather than null, and a miss
        /// cannot be detected by a null check.
        /// </summary>
        public Task<Guid> GetIdByKey(string projectKey) => GetEntityRepository().Where(x => x.Key == projectKey).Select(x => x.Id).FirstOrDefaultAsync();
        private IQueryable<JiraProjectEF> CreateBaseQueryForGetAll(DataQuery dataQuery)
        {
            return GetEntityRepository();
        }
        public async Task<DataAccessResult<JiraProjectListDto>> GetAllForListAsync(DataQuery dataQuery)
        {
            var q = CreateBaseQueryForGetAll(dataQuery);
            return await GetForListResult(q, dataQuery);
        }

        private async Task<DataAccessResult<JiraProjectListDto>> GetForListResult(IQueryable<JiraProjectEF> q, DataQuery dataQuery)
        {
            var result = await GetAllAsync(q, dataQuery);

            var convertedResult = result.Convert(x => new JiraProjectListDto {
                Id = x.Id,
                Key = x.Key,
                ProjectId = x.JiraId,
                Name = x.Name + " (" + x.Key + ")" });
            return convertedResult;
        }
    }
}
