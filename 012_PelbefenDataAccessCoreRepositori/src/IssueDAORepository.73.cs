using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Enums;
using Pelbefen.Domain.Entities.HelpDesk;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Common;
using Pelbefen.Domain.Entities.HelpDesk.Enums;
using Pelbefen.Domain.Entities.HelpDesk.Queries;
using Pelbefen.Domain.Entities.HelpDesk.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared.Extensions;
using Pelbefen.Domain.Entities.Tenancy;
using Pelbefen.Domain.Entities.Common;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
        /// <summary>
        /// Returns the timer values of the open entry for a start-action SLA, the one whose
        /// StopDate is null; null when none is open.
        /// </summary>
        public async Task<IssueSLA?> GetIssueSLAStartDateAsync(Guid issueId)
        {
            var slaEntry = await _context.IssueSLA
                .Where(x => x.IssueId == issueId && x.SLADefinition.SLAAction == IssueSLAActionEF.Start && x.StopDate == null)
                .Select(x => new IssueSLA
                {
                    ElapsedTimeInSeconds = x.ElapsedTimeInSeconds,
                    DurationInSeconds = x.DurationInSeconds
                })
                .FirstOrDefaultAsync();

            return slaEntry;
        }
        /// <summary>
        /// Same as the start lookup but for the open end-action SLA entry.
        /// </summary>
        public async Task<IssueSLA?> GetIssueSLAStopDateAsync(Guid issueId)
        {
            var slaEntry = await _context.IssueSLA
                .Where(x => x.IssueId == issueId && x.SLADefinition.SLAAction == IssueSLAActionEF.End && x.StopDate == null)
                .Select(x => new IssueSLA
                {
                    ElapsedTimeInSeconds = x.ElapsedTimeInSeconds,
                    DurationInSeconds = x.DurationInSeconds
                })
                .FirstOrDefaultAsync();

            return slaEntry;
        }

        /// <summary>
        /// Null is returned when the issue does not exist or has no status.
        /// </summary>
        public async Task<string?> GetStatusNameFromIssueIdAsync(Guid issueId, LanguageCode userLanguage)
        {
            // Picks the status name entry in the user's language; when no entry has that language
            // the result is null rather than a fallback language.
            var issueStatusName = await GetEntityRepository()
                .Where(x => x.Id == issueId && x.IssueStatusId != null)
                .Select(x => x.IssueStatus.Name.Entries.FirstOrDefault(e => e.LanguageCode == userLanguage))
                .Select(x => x.Text)
                .FirstOrDefaultAsync();

            return issueStatusName;
        }

        public async Task<IssueStatusStatisticViewWidgetDto> GetIssueStatusStatisticViewWidgetDataAsync(GetIssueStatusStatisticViewWidgetDataQuery dataQuery)
        {
            var query = _context.IssueStatusStatisticViewWidget
                .Where(x => x.OrganizationId == dataQuery.OrganizationId && x.WidgetTechnicalName == dataQuery.WidgetTechnicalName);

            if(dataQuery.TargetId.HasValue)
            {
                query = query.Where(x => x.TargetId == dataQuery.TargetId);
            }
            // Without a matching statistic row the widget reports IsAvailable false and empty
            // data, and no counting queries run.
            var isStatisticAvailable = await query.AnyAsync();
            if(!isStatisticAvailable)
            {
                return new IssueStatusStatisticViewWidgetDto
                {
                    Data = new List<IssueStatusStatisticWidgetDto>(),
                    IsAvailable = false,
                };
            }

            // Reads the type from the first row for the organization and technical name without
            // the TargetId filter, so the type may come from a row other than the ones counted as
            // available.
            var widgetTypeValue = await _context.IssueStatusStatisticViewWidget
                               .Where(x => x.OrganizationId == dataQuery.OrganizationId && x.WidgetTechnicalName == dataQuery.WidgetTechnicalName)
                               .Select(x => x.WidgetType)
                               .FirstOrDefaultAsync();

            List<IssueStatusStatisticWidgetDto> data = new();

            // Widget type 0 = Field attribute (TargetId will be Field.Id)
            if(widgetTypeValue == 0)
            {
                // A fresh context runs this read-only grouping, with no tracking, apart from the
                // shared one used for the availability check.
                var fieldAttributeEntities = await this.CreateContext()
                    .IssueAttribute
                    .AsNoTracking()
                    .Where(sf => dataQuery.TargetId == sf.FieldId)
                    .Where(sf => sf.Issue.DepartmentId == dataQuery.OrganizationId)
                    .GroupBy(sf => sf.ValueString)
                    .Select(flat => new
                    {
                        flat.Key,
                        Count = flat.Count()
                    })
                    .ToListAsync();

                // Grouping is done in the database on the full value; only the display label is
                // shortened afterwards, so two values sharing their first ten characters give two
                // rows with the same label.
                data = fieldAttributeEntities.Select(x => new IssueStatusStatisticWidgetDto
                {
                    DisplayName = x.Key.ToShortString(10),
                    Value = x.Count
                }).ToList();
            }
            else
            {
                // Counts every issue in the organization by status search name; a non-null
                // TargetId narrows it to issues where that id is either the contact or the
                // assignee.
                data = await this.CreateContext()
                .Issue
                .AsNoTracking()
                .Where(x => x.DepartmentId == dataQuery.OrganizationId)
                .Where(x => dataQuery.TargetId == null || x.ContactId == dataQuery.TargetId || x.AssigneeId == dataQuery.TargetId)
                .GroupBy(issue => issue.IssueStatus.SearchName)
                .Select(flat => new IssueStatusStatisticWidgetDto
                {
                    DisplayName = flat.Key,
                    Value = flat.Count()
                })
                .ToListAsync();
            }

            // When TargetId is null or matches no definition, the label is null, so a null-valued
            // placeholder is still appended below.
            var unknownValueLabel = await this.CreateContext().FieldAttributeDefinition.Where(x => x.Id == dataQuery.TargetId)
                                         .Select(x => x.UnknownValueLabel)
                                         .FirstOrDefaultAsync();
            var attributeDefinitionDisplayValues = await this.GetFieldAttributeDefinitionDisplayValuesForIssues(dataQuery.TargetId, dataQuery.OrganizationId);
            var unknowValueOption = new AttributeDisplayValueDto
            {
                Value = unknownValueLabel,
                DisplayValue = unknownValueLabel
            };
            attributeDefinitionDisplayValues.Add(unknowValueOption);
            // Padding compares each Value against DisplayName but adds the DisplayValue text, so a
            // value whose display text differs from its stored value is still added once as zero;
            // items matched by value keep their raw DisplayName.
            foreach(var attributeDefinitionDisplayValue in attributeDefinitionDisplayValues)
            {
                var attributeDefinitionValue = attributeDefinitionDisplayValue.Value;
                var attributeDefinitionText = attributeDefinitionDisplayValue.DisplayValue;

                // Check if data contains items with DisplayName = attributeDefinitionValue
                var hasMatchingItems = data.Any(x => x.DisplayName == attributeDefinitionValue);

                if(!hasMatchingItems)
                {
                    data.Add(new IssueStatusStatisticWidgetDto
                    {
                        DisplayName = attributeDefinitionText,
                        Value = 0
                    });
                }
            }
            var dataResult = new IssueStatusStatisticViewWidgetDto
            {
                Data = data,
                IsAvailable = true,
            };
            return dataResult;
        }

        /// <summary>
        /// A null target yields an empty list, so the widget pads only with the unknown-value
        /// option.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetFieldAttributeDefinitionDisplayValuesForIssues(Guid? targetId, Guid organizationId)
        {
            if(!targetId.HasValue)
            {
                return new List<AttributeDisplayValueDto>();
            }

            // Values are limited to the given organization and attribute definition, and each
            // becomes a candidate zero-count entry.
            var fieldAttributeValuesQuery = this.CreateContext()
                .FieldAttributeValuesView
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.FieldAttributeDefinitionId == targetId)
                .Select(fft => new AttributeDisplayValueDto
                {
                    Value = fft.Value,
                    DisplayValue = fft.DisplayValue
                });

            return await fieldAttributeValuesQuery.ToListAsync();
        }
    }
}
