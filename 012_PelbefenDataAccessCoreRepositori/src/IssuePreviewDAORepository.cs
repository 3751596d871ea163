/*
 * Reads records of when a user last viewed an issue. One method fetches a user's most recent view
 * of an issue. The other returns an issue's views as paged DTOs: it first turns the request's date
 * and person-name filters and sorts into entity expressions, then runs the paged projection and a
 * separate unpaged count for the total.
 */
using AutoMapper;

using Microsoft.EntityFrameworkCore;

using Kendo.Mvc;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview;

using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssuePreviewDAORepository : CRUDDAORepository<IssuePreview, IssuePreviewEF>
    {
        public IssuePreviewDAORepository(EntityContext context, IMapper mapper) : base(context, mapper) { }

        protected override DbSet<IssuePreviewEF> GetEntityRepository()
        {
            return _context.IssuePreview;
        }

        public Task<DataAccessResult<IssuePreview>> GetLasPreviewForUser(Guid issueId, Guid? userIdentityId)
        {
            var q = _context.IssuePreview.Where(x => x.IssueId == issueId && x.UserIdentityId == userIdentityId);

            // Ordering newest first and taking one means the result holds at most the latest
            // preview for this issue and user.
            return this.GetAllAsync(q.OrderByDescending(x => x.LastPreview).Take(1), new());
        }

        public async Task<DataAccessResult<IssuePreviewDto>> GetAllForIssueInline(Guid issueId, DataQuery dataQuery)
        {
            var q = GetEntityRepository().Where(x => x.IssueId == issueId);

            // These providers translate grid members that do not map directly onto entity columns.
            // Returning null means this code does not handle that member or operator.
            new DataFilterBuilder<IssuePreviewEF>()
            .AddFilterProvider(x =>
            {
                // Upper-casing the value pairs with the upper-cased full name below, which makes
                // the name match case-insensitive. A null value becomes an empty string.
                var v = x.Value?.ToString().ToUpper() ?? "";

                if (x.Member == nameof(IssuePreview.LastPreview))
                {
                    // Only the date part is compared, so a filter matches every preview on that
                    // day. Unparsable values and other operators fall through to null.
                    if (DateTime.TryParse(v, out var date))
                    {
                        if (x.Operator == FilterOperator.IsEqualTo)
                            return y => y.LastPreview.Date == date.Date;
                        if (x.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                            return y => y.LastPreview.Date >= date.Date;
                        if (x.Operator == FilterOperator.IsLessThanOrEqualTo)
                            return y => y.LastPreview.Date <= date.Date;
                    }

                    return null;
                }
                
                if (x.Member == $"{nameof(Pelbefen.Web.DTO.HelpDesk.IssuePreview.IssuePreviewDto.Person)}.{nameof(Pelbefen.Web.DTO.HelpDesk.IssuePreview.IssuePreviewDto.Person.FullName)}")
                    return y => (y.UserIdentity.Person.FirstName + " " + y.UserIdentity.Person.LastName).ToUpper().Contains(v);

                return null;
            })
            .AddSortProvider(x =>
            {
                if (x.Member == $"{nameof(Pelbefen.Web.DTO.HelpDesk.IssuePreview.IssuePreviewDto.Person)}.{nameof(Pelbefen.Web.DTO.HelpDesk.IssuePreview.IssuePreviewDto.Person.FullName)}")
                    return y => y.UserIdentity.Person.FirstName + " " + y.UserIdentity.Person.LastName;

                if (x.Member == nameof(IssuePreview.LastPreview))
                    return y => y.LastPreview != DateTime.MinValue ? y.LastPreview : y.LastPreview != DateTime.MinValue ? y.LastPreview : y.LastPreview;

                return null;
            })
            .BuildAndApply(dataQuery.DataSourceRequest);

             var data = await q
            .ApplyDataQuery(dataQuery)
            .Select(x => new IssuePreviewDto()
            {
                Id = x.Id,
                IssueId = x.IssueId,
                Person = new()
                {
                    Id = x.UserIdentity.Person.Id,
                    FullName = x.UserIdentity.Person.FullName,
                    PhotoFileResourceId = x.UserIdentity.Person.PhotoFileResourceId
                },
                LastPreview = x.LastPreview,
            })
            .ToListAsync();

            var _result = new DataAccessResult<IssuePreviewDto>(data);
            // The count uses the same sorts, filters and includes but no paging, so it covers all
            // matching previews, not just the returned page.
            var totalCount = await q
            .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
            .ApplyIncludes(dataQuery.With)
            .CountAsync();

            _result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            // With no request, the page is 1 and the page size equals the total. For 37 matching
            // rows the result reports page 1, size 37 and total 37.
            _result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? totalCount);
            _result.SetTotalCount(totalCount);

            return _result;
        }
    }
}
