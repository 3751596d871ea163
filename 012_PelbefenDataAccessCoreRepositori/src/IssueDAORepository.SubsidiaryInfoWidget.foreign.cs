using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Linq.Expressions;
using Issue = Pelbefen.Domain.Entities.HelpDdesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        public async Task<DataAccessResult<IssueWidgetAttributeDto>> GetIssueSubsidairyInfoWidgetAsync(Guid issueId)
        {
            try
            {
                // The query is filtered to this one issue, and AssetBranch is the only attribute
                // marked as projective.
                var widgetModel = DataProcessingHelper.ProduceWidgetObject(this.entities.Where(x => x.Id == issueId).AsQueryable(),
                                                                  dataProcessingInstructions, nonProjectiveAttributes: [],
                                                                  projectiveAttributes: [nameof(IssueWidgetAttributeDto.AssetBranch)]);
                return DataAccessResult<IssueWidgetAttributeDto>.Created(widgetModel);
            }
            catch (Exception ex)
            {
                // Any exception is turned into an error result that carries only its message, so
                // callers get no exception.
                return DataAccessResult<IssueWidgetAttributeDto>.Error(ex.Message);
            }
        }
    }
}
