using AutoMapper;
using Kendo.Mvc.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories {
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF> {

        #region Translation Methods

        /// <summary>
        /// Populates localized (TranslationEntry) names for IssueType
        /// on a list of grid DTOs. Efficient: single round-trip, dictionary lookup in memory.
        /// </summary>
        private async Task PopulateLocalizedNames(List<IssueGridInlineDto> entities, LanguageCode lang, List<string> visibleColumns) {
            // 1. Collect distinct type IDs that are actually present in the result set
            var typeIds = new List<Guid>();
            if (visibleColumns.Contains(nameof(IssueGridInlineDto.IssueTypeName)))
                typeIds.AddRange(entities.Where(x => x.IssueTypeId != null).Select(x => x.IssueTypeId!.Value));

            // Returns before touching the database when the column is hidden or no row has a type,
            // so hidden columns cost no query.
            if (!typeIds.Any())
                return;

            // 2. One query for all types, with the name in the requested language
            var distinctTypeIds = typeIds.Distinct();
            // The distinct ids become one IN list, so the number of rows never changes the number
            // of round trips.
            var types = await _context.IssueType
                .Where(x => distinctTypeIds.Contains(x.Id))
                .Select(x => new {
                    x.Id,
                    Name = x.Name.Entries.FirstOrDefault(x => (int)x.LanguageCode == (int)lang)!.Text,
                })
                .ToListAsync();
            var typesDict = types.ToDictionary(x => x.Id, x => x.Name);

           
            entities.ForEach(x => {
                // Rows without a type keep whatever name they already had; only rows with an id
                // get a value or "undefined".
                if (x.IssueTypeId != null && visibleColumns.Contains(nameof(IssueGridInlineDto.IssueTypeName)))
                    x.IssueTypeName = typesDict.GetValueOrDefault(x.IssueTypeId!.Value)??"undefined";
            });
        }

        /// <summary>
        /// Fills urgency name and colour on grid rows from one query. It collects ids only when the
        /// urgency id column is listed, and it fills rows only when the urgency name column is
        /// listed.
        /// </summary>
        private async Task PopulateUrgencyLocalizedNames(List<IssueGridInlineDto> entities, LanguageCode lang, List<string> visibleColumns) {
            // 1. Collect distinct urgency IDs that are actually present in the result set
            var urgencyIds = new List<Guid>();
            if (visibleColumns.Contains(nameof(IssueGridInlineDto.IssueUrgencyId)))
            urgencyIds.AddRange(entities.Where(x=> x.IssueUrgencyId != null).Select(x => x.IssueUrgencyId!.Value));

            if (!urgencyIds.Any())
                return;

            // 2. One query for all urgencies, with the name in the requested language and the color
            var distinctUrgencyIds = urgencyIds.Distinct();
            var urgencies = await _context.IssueUrgency
                .Where(x => distinctUrgencyIds.Contains(x.Id))
                .Select(x => new {
                    x.Id,
                    Name = x.Name.Entries.FirstOrDefault(x => (int)x.LanguageCode == (int)lang)!.Text,
                    x.Color
                })
                .ToListAsync();
            // The colour is kept next to the name so both come from the same lookup.
            var urgencyDict = urgencies.ToDictionary(x => x.Id, x => new { x.Name, x.Color });

            entities.ForEach(x => {
                if (x.IssueUrgencyId != null && visibleColumns.Contains(nameof(IssueGridInlineDto.IssueUrgencyName))) {
                    x.IssueUrgencyColor = urgencyDict.GetValueOrDefault(x.IssueUrgencyId!.Value)!.Color;
                    x.IssueUrgencyName = urgencyDict.GetValueOrDefault(x.IssueUrgencyId!.Value)!.Name??"undefined";
                }
            });
        }
        #endregion
    }
}
