using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Fills CategoryName and CategoryFullPathName on the given rows in place, in language
        /// lang; rows without a category or with an id not found keep their current values.
        /// </summary>
        private async Task EnrichCategoryDataAsync(LanguageCode lang, List<string> visibleColumns, List<IssueGridInlineDto> entities)
        {
            // check if categories need to be loaded
            var categoryIds = new List<Guid>();
            // Any one of the three category columns needs the same lookup, since name and full
            // path come from one query.
            if (visibleColumns.Contains("IssueCategoryId") || visibleColumns.Contains(CATEGORY_FULL_PATH_NAME_ATTRIUBUTE_NAME) || visibleColumns.Contains(CATEGORY_ROOT_NAME))
            {
                categoryIds.AddRange(entities.Where(x => x.IssueCategoryId.HasValue).Select(x => x.IssueCategoryId.Value));
            }
            // Skips the database round trip when no column needs categories or no row has one.
            if (categoryIds.Any())
            {
                // Many rows share a category, so ids are deduplicated before the query;
                // ToDictionary below would throw on duplicate ids.
                var distinctCategoryIds = categoryIds.Distinct();
                var categories = await _context.IssueCategory
                    .Where(x => distinctCategoryIds.Contains(x.Id))
                    .Select(x => new { x.Id, Name = x.Name.Entries.FirstOrDefault(x => x.LanguageCode == lang).Text, FullPathName = x.FullPathName.Entries.FirstOrDefault(x => x.LanguageCode == lang).Text })
                    .ToListAsync();
                var categoryDict = categories.ToDictionary(x => x.Id, x => new { x.Name, x.FullPathName });
                entities.ForEach(v =>
                {
                    if (v.IssueCategoryId.HasValue && categoryDict.ContainsKey(v.IssueCategoryId.Value))
                    {
                        var value = categoryDict[v.IssueCategoryId.Value];
                        v.CategoryName = value.Name;
                        v.CategoryFullPathName = value.FullPathName;
                    }
                });
            }
        }
    }
}
