/*
 * Assembles the data behind an issue's detail-page widgets: attribute lists, person and content
 * blocks, a status pie chart, display values, protocol entries, access permissions and an access
 * comparison for the caller. Most methods hand a query object to TranslateToQuery, project the
 * resulting IQueryable into widget DTOs and materialise it with ToListAsync.
 * GetIssueAttributeWidget is the main entry point: it first calls
 * GetIssueFormAttributesOrderAndUserConditions to get the form layout order, then follows one of
 * two paths depending on the agent flag and the issue type's confidentiality. Awaits on the shared
 * _context run one after another, and Task.FromResult only wraps values that are already finished,
 * so Task.WhenAll merely collects them. Attributes absent from the form layout get order index 0.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
    {

        /// <summary>
        /// Builds the organisational-structure attribute list for an issue, taking each
        /// definition's order index from the form layout; the result is null, not an empty list,
        /// when TranslateToQuery gives no query.
        /// </summary>
        private async Task<List<IssueWidgetAttributeValueDto>> GetRelatedOrganizationalStructureAttribute(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            var issueOrganizationalStructureAttributeWidget = TranslateToQuery(new OrganizationalStructureIssueTypeAttributeDefinitionListQuery { IssueId = issueId });

            // Stays null when the query cannot be built, so callers have to test for null and not
            // only for an empty list.
            List<IssueWidgetAttributeValueDto> issueOrganizationalStructureAttribute = null;
            if (issueOrganizationalStructureAttributeWidget != null)
            {
                // Order index lookup by definition id: if formAttributeOrderIndexes holds an entry
                // with AttributeId equal to x.Id and LayoutOrderIndex 3, the DTO gets 3; a
                // definition not placed on the form gets 0.
                var OrganizationalStructureIssueTypeAttributeDefinitionList = await issueOrganizationalStructureAttributeWidget
                    .Select(x => new IssueWidgetAttributeValueDto()
                    {
                        DefinitionId = x.Id,
                        AttributeName = x.Name,
                        Label = x.Label,
                        OrderIndex = formAttributeOrderIndexes.Any(f => f.AttributeId == x.Id) ? (formAttributeOrderIndexes.FirstOrDefault(f => f.AttributeId == x.Id)).LayoutOrderIndex : 0,
                        ValueDisplayTemplate = x.ValueDisplayTemplate
                    }).ToListAsync();

                // The projected rows are passed through the mapping extension for
                // organisational-structure items, and its output becomes the method's result.
                issueOrganizationalStructureAttribute = OrganizationalStructureIssueTypeAttributeDefinitionList.MapIEnumerableOrganizationalStructureItemToIssueWidgetAttributeValueDto();
            }

            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            return issueOrganizationalStructureAttribute;
        }

        /// <summary>
        /// Same pattern as the organisational-structure method, but for location-structure
        /// attribute definitions and their own mapping extension; null when no query is built.
        /// </summary>
        private async Task<List<IssueWidgetAttributeValueDto>> GetRelatedLocationStructureAttribute(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            // Dispatch and gather the results for the retrievl tasks responsible for location structure objects
            var issueLocationStructureAttributeWidget = TranslateToQuery(new LocationStructureIssueTypeAttributeDefinitionListQuery { IssueId = issueId });

            // Null is kept when the query object cannot be translated.
            List<IssueWidgetAttributeValueDto> issueLocationStructureAttribute = null;
            if (issueLocationStructureAttributeWidget != null)
            {
                // Order index rule: the layout index of a matching form attribute, otherwise 0.
                var LocationStructureIssueTypeAttributeDefinitionList = await issueLocationStructureAttributeWidget
                    .Select(x => new IssueWidgetAttributeValueDto()
                    {
                        DefinitionId = x.Id,
                        AttributeName = x.Name,
                        Label = x.Label,
                        OrderIndex = formAttributeOrderIndexes.Any(f => f.AttributeId == x.Id) ? (formAttributeOrderIndexes.FirstOrDefault(f => f.AttributeId == x.Id)).LayoutOrderIndex : 0,
                        ValueDisplayTemplate = x.ValueDisplayTemplate
                    }).ToListAsync();

                issueLocationStructureAttribute = LocationStructureIssueTypeAttributeDefinitionList.MapIEnumerableLocationStructureItemToIssueWidgetAttributeValueDto();
            }

            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            return issueLocationStructureAttribute;
        }


        /// <summary>
        /// Same pattern for person attribute definitions, except that each projected DTO is also
        /// tagged with ClassType AttributeDataType.Person before mapping.
        /// </summary>
        private async Task<List<IssueWidgetAttributeValueDto>> GetRelatedPersonAttribute(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            // Dispatch and gather the results for the retrievl tasks responsible for person objects
            var issuePersonAttribute = TranslateToQuery(new PersonIssueTypeAttributeDefinitionListQuery { IssueId = issueId });

            // Null rather than empty when TranslateToQuery returns null.
            List<IssueWidgetAttributeValueDto> issuePersonAttributes = null;
            if (issuePersonAttribute != null)
            {
                // Order index comes from the form layout, with 0 for definitions the form does not
                // place.
                var PersonIssueTypeAttributeDefinitionList = await issuePersonAttribute
                    .Select(x => new IssueWidgetAttributeValueDto()
                    {
                        DefinitionId = x.Id,
                        AttributeName = x.Name,
                        Label = x.Label,
                        OrderIndex = formAttributeOrderIndexes.Any(f => f.AttributeId == x.Id) ? (formAttributeOrderIndexes.FirstOrDefault(f => f.AttributeId == x.Id)).LayoutOrderIndex : 0,
                        ValueDisplayTemplate = x.ValueDisplayTemplate,
                        ClassType = AttributeDataType.Person

                    }).ToListAsync();

                // Runs the projected list through the person-item mapping extension.
                issuePersonAttributes = PersonIssueTypeAttributeDefinitionList.MapIEnumerablePersonItemToIssueWidgetAttributeValueDto();
            }

            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            return issuePersonAttributes;
        }

        /// <summary>
        /// Loads the person rows for an issue, filtered by the agent flag, then loads default
        /// attributes for each person in turn. The returned block carries the group title taken
        /// from the first row. The DataAccessResult always carries the success message, also when
        /// the query is null or returns no rows; then the block is just a new, empty
        /// IssueWidgetPersonBlockDto.
        /// </summary>
        public async Task<DataAccessResult<IssueWidgetPersonBlockDto>> GetIssuePersonsWidget(GetIssuePersonsWidgetQuery dataQuery)
        {
            Guid issueId = dataQuery.IssueId;
            bool isAgent = dataQuery.IsAgent;

            var issue = await _context.Issue.AsNoTracking().FirstOrDefaultAsync(p => p.Id == issueId);

            // The IsAgent flag travels into the query object, so agents and non-agents may get
            // different person rows.
            IQueryable<IssueWidgetPersonDto> query = TranslateToQuery(new IssueWidgetPersonListQuery { IssueId = issueId, IsAgent = isAgent });

            IEnumerable<IssueWidgetPersonDto> persons = null;

            var result = new IssueWidgetPersonBlockDto();

            if (query != null)
            {
                // Materialising first means the per-person queries in the loop below do not run on
                // the context while this query is still being read.
                var items = await query.ToListAsync();

                if (items.Count > 0)
                {
                    foreach (var item in items)
                    {
                        // One awaited call per person, made in sequence: ten persons mean ten
                        // further lookups on the same context.
                        item.DefaultAttributes = await GetIssuePersonListWidgetData(new IssueWidgetPersonDataQuery(item.PersonId));
                    }
                    // Only visible persons pass this filter, but hidden ones were still enriched
                    // by the loop above.
                    persons = items.Where(x => x.Visible).ToList();
                    // The group title is mapped from the first row whatever its visibility, using
                    // the mapper to turn a person DTO into a block DTO just to read GroupTitle.
                    result.GroupTitle = mapper.Map<IssueWidgetPersonBlockDto>(items.FirstOrDefault()).GroupTitle;
                }
            }

            return new DataAccessResult<IssueWidgetPersonBlockDto>()
            {
                Data = result,
                SuccessMessage = "Operation GetIssuePersonsWidget completed successfully."
            };
        }

        /// <summary>
        /// Returns the first visible block for the issue and then fills in the content its type
        /// needs: RawHtml blocks get their HTML, Password blocks get the issue password. Field,
        /// Form and File blocks are returned as loaded. Null is returned when no query can be built
        /// or it yields no rows.
        /// </summary>
        public async Task<IssueWidgetBlockDto> GetIssueBlockWidget(GetIssueBlockWidgetQuery dataQuery)
        {
            Guid issueId = dataQuery.IssueId;
            bool isAgent = dataQuery.IsAgent;

            var issue = await _context.Issue.AsNoTracking().FirstOrDefaultAsync(p => p.Id == issueId);

            // The agent flag is part of the query, so the set of blocks depends on who is asking.
            IQueryable<IssueWidgetBlockDto> query = TranslateToQuery(new IssueWidgetBlockListQuery { IssueId = issueId, IsAgent = isAgent });

            IssueWidgetBlockDto blocks = null;

            if (query != null)
            {
                var items = await query.ToListAsync();

                if (items.Count > 0)
                {
                    // Which block counts as first depends on the order the query returns; later
                    // visible blocks are ignored.
                    blocks = items.FirstOrDefault(x => x.Visible);

                    // The switch only adds content; Field, Form, File and any unknown code leave
                    // the block unchanged.
                    switch (blocks.BlockTypeCode)
                    {
                        case BlockTypeCode.Field:
                            break;
                        case BlockTypeCode.RawHtml:
                            // HTML is looked up by the block's own id, not by the issue id.
                            blocks.HtmlContent = await GetHtmlContent(blocks.Id);
                            break;
                        case BlockTypeCode.Form:
                            break;
                        case BlockTypeCode.File:

                            break;
                        case BlockTypeCode.Password:
                            // The password is looked up by the issue id.
                            blocks.IssuePassword = await GetIssuePassword(issueId);
                            break;
                        default:
                            // Handle unknown BlockTypeCode
                            break;
                    }
                }
            }

            return blocks;
        }

        /// <summary>
        /// Counts issues per status for one statistic view and turns the counts into a pie-chart
        /// description. Confidential issue types are left out unless the query asks to include
        /// them. When no rows match, the chart is null but a result object is still returned.
        /// </summary>
        public async Task<IssueStatusStatisticViewWidgetDto> GetIssueStatusStatisticViewWidgetData(GetIssueStatusStatisticViewWidgetDataQuery dataQuery)
        {
            Guid statisticViewId = dataQuery.StatisticViewId;

            var query = _context.IssueSearch.AsNoTracking().Where(x => x.StatisticViewId == statisticViewId).AsQueryable();

            // This filter keeps every row whose issue type is not flagged confidential.
            if (!dataQuery.IncludeConfidentialData)
            {
                query = query.Where(x => x.IssueType.IsConfidential != true);
            }

            // Each status group becomes one statistic; a status without a colour falls back to
            // "#e9eef8". Example: Open with 5 issues and no colour plus Closed with 3 and
            // "#00ff00" give two entries, (Open, 5, "#e9eef8") and (Closed, 3, "#00ff00").
            var issueStatusStatistics = await query.GroupBy(x => x.IssueStatus)
                .Select(x => new IssueStatusStatistic()
                {
                    Color = string.IsNullOrEmpty(x.Key.Color) ? "#e9eef8" : x.Key.Color,
                    Number = x.Count(),
                    Name = x.Key.Name,
                }).ToListAsync();


            IssueStatusStatisticChart chart = null;
            // An empty list leaves the chart null, so the caller receives a DTO with no chart
            // rather than an empty chart.
            if (issueStatusStatistics.Count != 0)
            {
                List<string> labels = [];
                List<IssueStatusStatisticSeries> series = [];
                List<string> colors = [];

                // The three lists are filled in the same pass, so index i in labels, series and
                // colors always describes the same status. Continuing the example: labels [Open,
                // Closed], colors ["#e9eef8", "#00ff00"].
                foreach (var issueStatusStat in issueStatusStatistics)
                {
                    labels.Add(issueStatusStat.Name);
                    // Each series holds a single data point, the status count, e.g. Open → [5].
                    series.Add(new IssueStatusStatisticSeries { Name = issueStatusStat.Name, Data = [issueStatusStat.Number] });
                    colors.Add(issueStatusStat.Color);
                }

                // Title text, alignment, border colour and chart type "pie" are fixed here; grid
                // and plot options stay null.
                chart = new IssueStatusStatisticChart()
                {
                    Title = new IssueStatusStatisticChartTitle() { Align = "center", Text = "Issue status statistics" },
                    Chart = new IssueStatusStatisticChartOptions() { BorderColor = "#000000", Type = "pie" },
                    Labels = labels,
                    Series = series,
                    Colors = colors,
                    Grid = null,
                    PlotOptions = null,
                };
            }

            var result = new IssueStatusStatisticViewWidgetDto
            {
                IssueStatusStatisticChart = chart
            };

            return result;
        }

        /// <summary>
        /// Loads the display values of all attributes on an issue and returns them as
        /// AttributeDisplayValueDto items; null when no query can be built.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetIssueAttributeDisplayValues(Guid issueId)
        {
            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            var issueOrganizationalStructureAttributeWidget = TranslateToQuery(new IssueAttributeDisplayValuesListQuery { IssueId = issueId });

            List<AttributeDisplayValueDto> attributeValues = null;

            if (issueOrganizationalStructureAttributeWidget != null)
            {
                // Each row keeps its raw value and data type, so the display template can be
                // applied later.
                var IssueWidgetAttributeDefinitionList = await issueOrganizationalStructureAttributeWidget
                    .Select(x => new AttributeDisplayValueDto()
                    {
                        AttributeName = x.Name,
                        Label = x.Label,
                        Value = x.Value,
                        ValueDisplayTemplate = x.ValueDisplayTemplate,
                        DataType = x.DataType
                    }).ToListAsync();

                // The list goes through the mapping extension overload for
                // AttributeDisplayValueDto.
                attributeValues = IssueWidgetAttributeDefinitionList.MapIEnumerableOrganizationalStructureItemToIssueWidgetAttributeValueDto();
            }

            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            return attributeValues;
        }

        /// <summary>
        /// Same as the issue-level version, but the values are read for one issue relation,
        /// selected by relationId.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetIssueRelationAttributeDisplayValues(Guid relationId)
        {
            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            var issueOrganizationalStructureAttributeWidget = TranslateToQuery(new IssueRelationAttributeDisplayValuesListQuery { RelationId = relationId });

            List<AttributeDisplayValueDto> attributeValues = null;

            if (issueOrganizationalStructureAttributeWidget != null)
            {
                // Projection matches the issue-level method field for field.
                var IssueWidgetAttributeDefinitionList = await issueOrganizationalStructureAttributeWidget
                    .Select(x => new AttributeDisplayValueDto()
                    {
                        AttributeName = x.Name,
                        Label = x.Label,
                        Value = x.Value,
                        ValueDisplayTemplate = x.ValueDisplayTemplate,
                        DataType = x.DataType
                    }).ToListAsync();

                // Same mapping extension as for issue attribute values.
                attributeValues = IssueWidgetAttributeDefinitionList.MapIEnumerableOrganizationalStructureItemToIssueWidgetAttributeValueDto();
            }

            // Dispatch and gather the results for the retrievl tasks responsible for organization structure objects
            return attributeValues;
        }

        /// <summary>
        /// Returns protocol entries for a set of issues; top is handed to the query object, and
        /// null passes no limit from here. Unlike the widget methods, the query is materialised
        /// without a null check.
        /// </summary>
        public async Task<List<IssueProtocolDto>> GetIssueProtocolList(List<Guid> issueIds, int? top = null)
        {
            var result = TranslateToQuery(new IssueProtocolListQuery { IssueIds = issueIds, top = top });

            return await result.ToListAsync();
        }

        /// <summary>
        /// Collects user-level and role-level access entries for an issue in two sequential awaits.
        /// The current-user read/write flag is set to false here whatever the entries hold.
        /// </summary>
        public async Task<IssueAccessPermisssionListWidgetDataDto> GetIssueAccessPermisssionListWidgetData(Guid issueId, bool withIssueCustomAttributes)
        {
            IssueAccessPermisssionListWidgetDataDto data = new IssueAccessPermisssionListWidgetDataDto
            {
                UserAccessItems = await GetIssueUserAccess(issueId),
                RoleAccessItems = await GetIssueRoleAccess(issueId),
                IsCurrentLoggedUserHasReadWriteAccess = false
            };

            return data;
        }

        /// <summary>
        /// Builds the attribute widget for an issue. Agents, and every caller when the issue type
        /// is confidential, get reservation, knowledge-base and external-key attributes plus the
        /// default relation attributes. Other callers get attributes filtered by form conditions on
        /// the requestor user's roles, then split into relation widgets and single-result values. A
        /// null isAgent counts as false.
        /// </summary>
        public async Task<DataAccessResult<IssueWidgetAttributeDto>> GetIssueAttributeWidget(Guid issueId, bool? isAgent)
        {
            // Create the result
            var result = new IssueWidgetAttributeDto();

            // Retrieve the issue type and order indexes for the issue
            var formAttributeOrderIndexes = await GetIssueFormAttributesOrderAndUserConditions(issueId, isAgent.GetValueOrDefault());

            // Create the result task list
            List<Task<IssueWidgetAttributeValueDto>> singleResultTasks = [];

            // Only the id, the type's confidentiality and the issue person's user are loaded. The
            // issue must exist, because its fields are read right after.
            var issue = await GetEntityRepository().Where(x => x.Id == issueId).Select(x => new { x.Id, x.IssueType.IsConfidential, x.IssuePerson.User }).FirstOrDefaultAsync();

            // Holds zero or one user, the issue person's user; later steps read users.Count > 0 as
            // "a requestor user is known".
            var users = new List<UserEF>();
            if (issue.User != null)
            {
                users.Add(issue.User);
            }

            // Branch rule: true when the caller is an agent or the issue type is confidential; for
            // example a non-agent viewing a confidential issue takes this branch.
            if (isAgent.GetValueOrDefault() || issue.IsConfidential)
            {
                // Gather the results for the retrievl tasks responsible for dictionary form field objects,
                // one at a time, as the context runs one operation at a time
                var singleResultTask1 = Task.FromResult(await GetIssueReservationAttributes(issueId));
                // Each lookup is awaited before the next starts; Task.FromResult just holds the
                // finished value.
                var singleResultTask2 = Task.FromResult(await GetRelatedKnowledgeBasePostAttribute(issueId, formAttributeOrderIndexes));
                var singleResultTask3 = Task.FromResult(await GetExternalKeyAttrubute(issueId));

                var reservationAttributes = await singleResultTask1;

                // Reservation attributes are copied into widget DTOs (a null DefinitionId becomes
                // Guid.Empty) and the knowledge-base and external-key results are appended.
                // Example: two reservation attributes plus both single results give four entries
                // before nulls are removed.
                result.SingleResultAttributes = [.. reservationAttributes.Select(x => new IssueWidgetAttributeValueDto
                {
                    DefinitionId = x.DefinitionId.GetValueOrDefault(),
                    AttributeName = x.AttributeName,
                    Label = x.Label,
                    Value = x.Value,
                    ValueDisplayTemplate = x.ValueDisplayTemplate,
                    OrderIndex = x.OrderIndex
                }), .. await Task.WhenAll([singleResultTask2, singleResultTask3])];

                // Remove the empty results
                result.SingleResultAttributes = result.SingleResultAttributes.Where(x => x != null).ToList();

                // Dispatch and gather the results for the retrievl tasks responsible for address structure objects
                var defaultAttributeValues = new List<IssueWidgetDefaultTypeAttributeValueDto>();
                // Default relation attributes are built with the requestor user list, which may be
                // empty.
                defaultAttributeValues = await GetDefaultAttributes(issueId, formAttributeOrderIndexes, users);
                result.RelationAttributes = defaultAttributeValues;
            }
            else
            { 

                // Loads every form attribute of the issue together with its condition data; one
                // row per attribute and condition.
                var optimizedQuery = TranslateToQuery(new IssueWidgetAttributeValueWithConditionDataListQuery { IssueId = issueId });

                var concreteOptimizedQuery = await optimizedQuery.ToListAsync();

                if (concreteOptimizedQuery?.Count > 0)
                {
                    // Starts from all non-Default attributes; role conditions in the loop below
                    // can only remove entries from this set.
                    var attributeIEnumerable = concreteOptimizedQuery.Where(x => x.AppearanceType != AppearanceType.Default);

                    // Every row is checked, including Default ones, but only rows whose left
                    // operand is the role path and whose operator is Any or NotAny change the set,
                    // and only when a requestor user is known.
                    foreach (var o in concreteOptimizedQuery)
                    {
                        if (users.Count > 0)
                        {
                            if (o.LeftOperandValue == "LoggedUser.Roles.Any.Id")
                            {
                                // Guid.Parse throws a FormatException when the right operand is
                                // not a GUID string.
                                var rightOperandValueUser = new List<Guid> { Guid.Parse(o.RightOperandValue) };
                                // Role ids of the single requestor user loaded with the issue, not
                                // of the caller.
                                var leftOperandValueUser = users.Select(x => x.UserRole.Select(x => x.RoleId)).FirstOrDefault().ToList();

                                // Any keeps the attribute only when the user holds the role.
                                // Example: right operand role R, user roles [R, S] → common item
                                // exists → kept; user roles [S] → attribute removed.
                                if (o.Operator == Shared.ConditionOperator.Any)
                                {
                                    var commonItemsExists = rightOperandValueUser.Intersect(leftOperandValueUser).Any();

                                    if (!commonItemsExists)
                                    {
                                        // Removes every entry with this attribute id; ToList fixes
                                        // the narrowed set at this step.
                                        attributeIEnumerable = attributeIEnumerable.Where(x => x.Id != o.Id).ToList();
                                    }
                                }
                                else if (o.Operator == Shared.ConditionOperator.NotAny)
                                {
                                    // NotAny is the inverse: the attribute is removed when the
                                    // user does hold the role.
                                    var commonItemsExists = rightOperandValueUser.Intersect(leftOperandValueUser).Any();

                                    if (commonItemsExists)
                                    {
                                        attributeIEnumerable = attributeIEnumerable.Where(x => x.Id != o.Id).ToList();
                                    }
                                }
                            }
                        }
                    }

                    // Lazy over the final filtered set: ids of all surviving non-Default
                    // attributes.
                    var attributesOptimizedIds = attributeIEnumerable.Select(x => x.Id);
                    // Lazy subset: surviving ids whose appearance type is not SingleResult, i.e.
                    // relation-style attributes.
                    var relationOptimizedIds = attributeIEnumerable.Where(x => x.AppearanceType != AppearanceType.SingleResult).Select(x => x.Id);

                    // From here the row list keeps only rows whose id is among the relation ids,
                    // so the widget helpers below work on this narrowed list.
                    concreteOptimizedQuery = concreteOptimizedQuery.Where(x => relationOptimizedIds.Contains(x.Id)).ToList();

                    // Run the asynchronous operations one at a time, as the context runs one operation at a time
                    var issueOrgaStructureLocationTask = Task.FromResult(await GetIssueOrganizationalStructureLocationWidget(concreteOptimizedQuery));
                    // The asset widget takes the issue id instead of the condition rows.
                    var issueAssetTask = Task.FromResult(await GetIssueAssetWidget(issueId));
                    var issueAssetLocationTask = Task.FromResult(await GetIssueAssetLocationWidget(concreteOptimizedQuery));
                    // The person widget also receives the requestor user list.
                    var issuePersonTask = Task.FromResult(await GetIssuePersonWidget(concreteOptimizedQuery, users));
                    // Passes the requestor user, or null when the issue has none.
                    var issueReadWriteAccessTask = Task.FromResult(await GetIssueReadWriteAccessWidget(users.FirstOrDefault()));
                    // This result is left out of the WhenAll array below and is appended to the
                    // single-result attributes separately at the end.
                    var issueValueTask = Task.FromResult(await GetIssueValueObtainedFromFormAttributeListWithConditionsWidget(concreteOptimizedQuery.Where(x => x.AppearanceType == AppearanceType.SingleResult).ToList()));
                    var issueRelationAttributeTask = Task.FromResult(await GetOtherAttributeRelation(concreteOptimizedQuery.Where(x => x.AppearanceType != AppearanceType.SingleResult).ToList()));

                    // Gather the results of the relation tasks
                    var relationResults = await Task.WhenAll([issueOrgaStructureLocationTask, issueAssetTask, issueAssetLocationTask, issuePersonTask, issueReadWriteAccessTask, issueRelationAttributeTask]);

                    // Filter out any null results
                    relationResults = relationResults.Where(x => x != null).ToArray();
                    // Null results were dropped just before; the rest are appended in array order:
                    // organisational structure and location, asset, asset location, person,
                    // read/write access, other relations.
                    result.RelationAttributes.AddRange(relationResults);

                    // Gather the single result attributes
                    result.SingleResultAttributes = await GetIssueSingleResultWidget(concreteOptimizedQuery.Where(x => x.AppearanceType == AppearanceType.SingleResult).ToList());

                    // Ids of built-in layout attributes such as SLA, priority, category levels,
                    // ticket id, related knowledge and external key; these never go through the
                    // custom value lookup below.
                    var nonAttributes = new List<Guid> { DefaultFormLayoutAttributeId.CurrentSla, DefaultFormLayoutAttributeId.FirstResponseSla, DefaultFormLayoutAttributeId.ImpactLevel,
                        DefaultFormLayoutAttributeId.IssuePrioritytInRow, DefaultFormLayoutAttributeId.IssueCategoryLevel1, DefaultFormLayoutAttributeId.IssueCategoryLevel2,
                        DefaultFormLayoutAttributeId.IssueType, DefaultFormLayoutAttributeId.NextUpdate, DefaultFormLayoutAttributeId.RequestorNotificationDate,
                        DefaultFormLayoutAttributeId.SeverityLevel, DefaultFormLayoutAttributeId.UrgencyLevel, DefaultFormLayoutAttributeId.TicketId,
                        DefaultFormLayoutAttributeId.RelatedKnowledege, DefaultFormLayoutAttributeId.ExternalKey}; 

                    // Surviving ids that are not relation ids and not built-in. Example: survivors
                    // {A, B, C} with B a relation and C the TicketId id leave [A].
                    var noAttributes = attributesOptimizedIds.Where(x => !relationOptimizedIds.Contains(x)).Where(x => !nonAttributes.Contains(x)).ToList();

                    // singleResultTasks is the empty list created at the start, never null, so
                    // this test rests on noAttributes.Count.
                    if (singleResultTasks != null && noAttributes.Count > 0)
                    {
                        // Picks the rows for those ids from the current row list.
                        var noAttributesIssuesValues = concreteOptimizedQuery.Where(x => noAttributes.Contains(x.Id)).ToList();

                        if (noAttributesIssuesValues.Count != 0)
                        {
                            // The issue's id and confidentiality flag go to the value lookup.
                            var issueAttributesValueObtainedFromFormAttributeWidget = await GetIssueAttributesValueObtainedFromFormAttributeWidget(noAttributesIssuesValues, issue.Id, issue.IsConfidential);

                            // One DTO per attribute id, with all values collected. Example: three
                            // rows for id X with values "a", "b", "c" give one DTO with Values [a,
                            // b, c]; name, label, template and order index come from the group's
                            // first row.
                            var convertedIssueAttributesValueObtainedFromFormAttributeWidget = issueAttributesValueObtainedFromFormAttributeWidget.GroupBy(x => x.Id)
                            .Select(group => new IssueWidgetAttributeValueDto
                            {
                                DefinitionId = group.Key,
                                AttributeName = group.Select(x => x.AttributeName).FirstOrDefault(),
                                Label = group.Select(x => x.Label).FirstOrDefault(),
                                ValueDisplayTemplate = group.Select(x => x.ValueDisplayTemplate).FirstOrDefault(),
                                OrderIndex = group.Select(x => x.OrderIndex).FirstOrDefault(),
                                Values = group.Select(v => v.Value).ToList()
                            }).ToList();

                            if (convertedIssueAttributesValueObtainedFromFormAttributeWidget.Any())
                            {
                                // The transform turns the grouped list into one widget DTO, which
                                // is appended as a single entry.
                                var singleResultTask = Task.FromResult(await convertedIssueAttributesValueObtainedFromFormAttributeWidget.TransformIssueAttributesValueToIssueWidgetAttributeValueDto());
                                result.SingleResultAttributes.AddRange(singleResultTask != null ? new[] { singleResultTask.Result } : Array.Empty<IssueWidgetAttributeValueDto>());
                            }
                        }
                    }

                    // The separately computed value widget is added last, and only when it
                    // produced a result.
                    if (issueValueTask.Result != null)
                    {
                        result.SingleResultAttributes.AddRange(issueValueTask != null ? new[] { issueValueTask.Result } : Array.Empty<IssueWidgetAttributeValueDto>());
                    }
                }
            }

            // Return the result
            return new DataAccessResult<IssueWidgetAttributeDto>(result);
        }

        /// <summary>
        /// Returns one knowledge-base attribute for the issue. When the issue has custom-attribute
        /// relations, the first definition is used with its relation descriptions as values.
        /// Otherwise public-portal posts are looked up for the issue; the first one becomes a link
        /// entry, and when none exists a localised "no related knowledge" text entry is returned.
        /// The result is never null.
        /// </summary>
        private async Task<IssueWidgetAttributeValueDto> GetRelatedKnowledgeBasePostAttribute(Guid issueId, List<FormAttributeOrderIndex> formAttributeOrderIndexes)
        {
            // Attempt to find the info of the first KBP connected with the issue
            // Retrieve issue customAttribute relation definitions
            var customObj = TranslateToQuery(new IssueCustomAttribudeRelationDefinitionListQuery() { IssueId = issueId });

            // Enrich the issues with associated knowledge base posts defined by the custom attributes
            List<IssueWidgetAttributeValueDto> issueKbpRelationAttributes = await customObj
                .Select(x => new IssueWidgetAttributeValueDto()
                {
                    DefinitionId = x.Id,
                    AttributeName = x.Name,
                    Label = x.Label,
                    Values = x.Relations.Select(r => r.Description).ToList(),
                    OrderIndex = formAttributeOrderIndexes.Any(f => f.AttributeId == x.Id) ? (formAttributeOrderIndexes.FirstOrDefault(f => f.AttributeId == x.Id)).LayoutOrderIndex: 0,
                    ValueDisplayTemplate = x.ValueDisplayTemplate
                }).ToListAsync();

            // Only the first definition is used; any further relation definitions are dropped.
            IssueWidgetAttributeValueDto issueKbpRelationAttribute = issueKbpRelationAttributes.FirstOrDefault();

            if (issueKbpRelationAttribute != null)
            {
                return issueKbpRelationAttribute;
            }
            else
            {
                // If the issue has no KBP, then find the related KBPs by some subset of the issue's data, namely,
                // category name, type name, subject, and description.
                var issueKbps = TranslateToQuery(new IssuePublicPortalKnowledgeBasePostListQuery() { IssueID = issueId, IssueSubject = string.Empty, IssueDescription = string.Empty });

                // Label in the user's language; languages other than the three listed fall back to
                // English.
                var relatedKnowledgeLabel = _context.UserLanguage switch
                {
                    LanguageCode.EN_US => DefaultLables.RelatedKnowledege.English,
                    LanguageCode.PL_PL => DefaultLables.RelatedKnowledege.Polish,
                    LanguageCode.DE_DE => DefaultLables.RelatedKnowledege.German,
                    _ => DefaultLables.RelatedKnowledege.English,
                };

                // Enrich the issues with associated knowledge base posts defined by the pubal control
                List<IssueWidgetAttributeValueDto> issuerelatedkbps = await issueKbps
                    .Select(x => new IssueWidgetAttributeValueDto()
                    {
                        DefinitionId = DefaultFormLayoutAttributeId.RelatedKnowledege,
                        AttributeName = x.Topic,
                        Label = relatedKnowledgeLabel,
                        ClassType = "Link",
                        Values = new List<string> { string.Format("/KBP/Post/Details/{0}", x.Id.ToString()) },
                        OrderIndex = formAttributeOrderIndexes.Any(f => f.AttributeId == DefaultFormLayoutAttributeId.RelatedKnowledege) ? (formAttributeOrderIndexes.FirstOrDefault(f => f.AttributeId == DefaultFormLayoutAttributeId.RelatedKnowledege)).LayoutOrderIndex : 0
                    }).ToListAsync();

                // Set in every switch branch, so the method returns a non-null DTO on this path.
                IssueWidgetAttributeValueDto response = null;

                // One row and several rows give the same outcome, the first post; zero rows give
                // the placeholder entry.
                switch (issuerelatedkbps.Count)
                {
                    case 1:
                        IssueWidgetAttributeValueDto issueRelatedKbp = issuerelatedkbps.FirstOrDefault();
                        if (issueRelatedKbp != null)
                        {
                            response = issueRelatedKbp;
                        }
                        break;
                    // With several posts the first in query order wins, e.g. posts P1, P2, P3 give
                    // a link to P1.
                    case > 1:
                        IssueWidgetAttributeValueDto issueRelatedKbps = issuerelatedkbps.FirstOrDefault();
                        if (issueRelatedKbps != null)
                        {
                            response = issueRelatedKbps;
                        }
                        break;
                    default:
                        // Placeholder shown when no post matches: the "no related" text goes into
                        // AttributeName, ClassType is "Text" and Values is null.
                        IssueWidgetAttributeValueDto noKnowledgBasePost = new IssueWidgetAttributeValueDto()
                        {
                            DefinitionId = DefaultFormLayoutAttributeId.RelatedKnowledege,
                            AttributeName = _context.UserLanguage switch
                            {
                                LanguageCode.EN_US => DefaultLables.NoRelatedKnowledege.English,
                                LanguageCode.PL_PL => DefaultLables.NoRelatedKnowledege.Polish,
                                LanguageCode.DE_DE => DefaultLables.NoRelatedKnowledege.German,
                                _ => DefaultLables.NoRelatedKnowledege.English,
                            },
                            Label = _context.UserLanguage switch
                            {
                                LanguageCode.EN_US => DefaultLables.RelatedKnowledege.English,
                                LanguageCode.PL_PL => DefaultLables.RelatedKnowledege.Polish,
                                LanguageCode.DE_DE => DefaultLables.RelatedKnowledege.German,
                                _ => DefaultLables.RelatedKnowledege.English,
                            },
                            ClassType = "Text",
                            Values = null,
                            OrderIndex = formAttributeOrderIndexes.Any(f => f.AttributeId == DefaultFormLayoutAttributeId.RelatedKnowledege) ? (formAttributeOrderIndexes.FirstOrDefault(f => f.AttributeId == DefaultFormLayoutAttributeId.RelatedKnowledege)).LayoutOrderIndex : 0
                        };
                        // Order index for the placeholder follows the RelatedKnowledege layout
                        // entry, or 0.
                        response = noKnowledgBasePost;
                        break;
                }
                return response;
        }
        }

        /// <summary>
        /// Gathers the caller's access facts for an issue: a person-level access row, a direct user
        /// access row on the issue, role, organisation and company access rows, and the
        /// organisational-structure segments stored in the issue's RelatedObjects JSON. Every
        /// IssueUserRelation built here has Authorized set to false. The caller is read from the
        /// JWT claims on the context, so a user must be present, because user.Id is read without a
        /// null check.
        /// </summary>
        public async Task<AccessPermissionCompareDto> Compare(Guid issueId)
        {
            var result = new AccessPermissionCompareDto();
            var user = UserHelper.GetUserFromJWT(_context.UserClaims);

            // Agent status is judged against the configured customer portal id.
            var isAgent = UserHelper.IsAgent(_context.UserClaims, AppSettings.CustomerPortalId);

            var formAttributeOrderIndexes = await GetIssueFormAttributesOrderAndUserConditions(issueId, isAgent);

            var issueTypeId = await GetIssueTypeId(issueId);

            var issueCategoryId = await GetIssueCategoryId(issueId);

            // Person-level access for the caller's user, company and organisation.
            var queryBd = TranslateToQuery(new PersonQuery { UserId = user.Id, CompanyId = user.CompanyId, OrganizationId = user.OrganizationId, IsAgent = isAgent });

            var result_ = await queryBd.FirstOrDefaultAsync();

            if (result_ == null)
            {
                // No person row: no relation and a null access level.
                result.IsUserReadWrite = new IssueUserRelation
                {
                    AccessLevel = null,
                    HasRelation = false,
                    IsAgent = isAgent,
                    Authorized = false,
                    UserId = user?.Id
                };
            }
            else
            {
                result.IsUserReadWrite = new IssueUserRelation
                {
                    AccessLevel = result_.AccessLevel,
                    HasRelation = true,
                    IsAgent = isAgent,
                    Authorized = false,
                    UserId = user?.Id
                };
            }

            // Direct access entry linking this user to the issue.
            queryBd = TranslateToQuery(new IssueUserAccessQuery { IssueId = issueId, UserId = user.Id });

            result_ = await queryBd.FirstOrDefaultAsync();

            if (result_ == null)
            {
                result.IsUserHasReadWriteRelation = new IssueUserRelation
                {
                    AccessLevel = null,
                    HasRelation = false,
                    IsAgent = isAgent,
                    Authorized = false,
                    UserId = user?.Id
                };
            }
            else
            {
                // UserText is taken from the full name of the issue person's user.
                result.IsUserHasReadWriteRelation = new IssueUserRelation
                {
                    AccessLevel = result_.AccessLevel,
                    HasRelation = true,
                    IsAgent = isAgent,
                    Authorized = false,
                    UserId = user?.Id,
                    UserText = result_.IssuePerson.User.Person.FullName
                };
            }

            // All role, organisation and company access rows for the issue.
            queryBd = TranslateToQuery(new IssueRoleAccessQuery { IssueId = issueId });

            var result_1 = await queryBd.ToListAsync();

            // With no rows, the issue person's role access is used; it is marked
            // NotExistInDatabase with HasRelation false, and when even that is missing a single
            // entry with a null access level is returned.
            if (result_1.Count == 0)
            {

                var issuePersonRoleQuery = TranslateToQuery(new IssuePersonRoleAccessdQuery { IssueId = issueId });

                var result_2 = await issuePersonRoleQuery.FirstOrDefaultAsync();

                if (result_2 != null)
                {
                    result.IsRoleHasReadWriteRelation = new List<IssueRelation>
                    {
                        new IssueRelation
                        {
                            AccessLevel = result_2.AccessLevel,
                            NotExistInDatabase = true,
                            HasRelation = false,
                            Name = result_2.Name
                        }
                    };
                }
                else
                {
                    result.IsRoleHasReadWriteRelation =
                    [
                        new IssueRelation
                        {
                            AccessLevel = null,
                            HasRelation = false
                        }
                    ];
                }
            }
            else
            {
                // Name comes from the role, else the organisation's name in the user's language,
                // else the company's; it stays "" when none is set and null when no translation
                // matches.
                var relations = result_1.Select(x =>
                {
                    var text = "";

                    if (x.Role != null)
                    {
                        text = x.Role.Name;
                    }
                    else if (x.Organization != null)
                    {
                        text = x.Organization.NameTranslate.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage)?.Text;
                    }
                    else if (x.Company != null)
                    {
                        text = x.Company.NameTranslate.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage)?.Text;
                    }

                    return new IssueRelation
                    {
                        AccessLevel = x.AccessLevel,
                        HasRelation = true,
                        Name = text
                    };
                });

                result.IsRoleHasReadWriteRelation = relations.ToList();
            }

            // Deserialize throws when the issue's RelatedObjects column is null, so the issue must
            // carry related-objects JSON.
            var issueCustomAttribute = System.Text.Json.JsonSerializer.Deserialize<IssueCustomAttributeWidgetModel>(await _context.Issue.Where(x => x.Id == issueId).Select(x => x.RelatedObjects).FirstOrDefaultAsync());

            // Segment 1 of the organisational-structure custom attribute.
            queryBd = TranslateToQuery(new OrganizationalStructureCustomAttrbiuteQuery { OrgItemId = issueCustomAttribute.OrgItemIdSegment1 });

            result_ = await queryBd.FirstOrDefaultAsync();

            if (result_ == null)
            {
                result.OrganizationalStructureCustomAttributeSegments1List = new List<IssueRelation>();
            }
            else
            {
                // One relation per structure level with item id, code and label in the user's
                // language.
                var relations = result_.Select(x =>
                {
                    return new IssueRelation
                    {
                        Name = x.OrganizationalStructureDefinition.Name,
                        Level = x.OrganizationalStructureDefinition.Level,
                        Item = new IssueRelationItem()
                        {
                            Id = x.OrganizationalStructureDefinition.Item.Id,
                            Code = x.OrganizationalStructureDefinition.Item.Code,
                            LabelText = x.OrganizationalStructureDefinition.Item.Label.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text
                        },
                        HasRelation = true,
                    };
                });

                // Sorted by level ascending, e.g. levels 2, 1, 3 become 1, 2, 3.
                result.OrganizationalStructureCustomAttributeSegments1List = relations.OrderBy(x => x.Level).ToList();
            }

            // Same lookup for segment 2.
            queryBd = TranslateToQuery(new OrganizationalStructureCustomAttrbiuteQuery { OrgItemId = issueCustomAttribute.OrgItemIdSegment2 });

            result_ = await queryBd.FirstOrDefaultAsync();

            if (result_ == null)
            {
                result.OrganizationalStructureCustomAttributeSegments2List = new List<IssueRelation>();
            }
            else
            {
                var relations = result_.Select(x =>
                {
                    return new IssueRelation
                    {
                        Name = x.OrganizationalStructureDefinition.Name,
                        Level = x.OrganizationalStructureDefinition.Level,
                        Item = new IssueRelationItem()
                        {
                            Id = x.OrganizationalStructureDefinition.Item.Id,
                            Code = x.OrganizationalStructureDefinition.Item.Code,
                            LabelText = x.OrganizationalStructureDefinition.Item.Label.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text
                        },
                        HasRelation = true
                    };
                });

                // Also sorted by level ascending.
                result.OrganizationalStructureCustomAttributeSegments2List = relations.OrderBy(x => x.Level).ToList();
            }


            var issueGroupAssetCustomAttribute = System.Text.Json.JsonSerializer.Deserialize<IssueRelatedObjectsAttributeWidgetModel>(await _context.Issue.Where(x => x.Id == issueId).Select(x => x.RelatedObjects).FirstOrDefaultAsync());

            // Asset rows linked to the issue.
            queryBd = TranslateToQuery(new IssueAssetsListQuery { IssueId = issueId });

            result_1 = await queryBd.ToListAsync();

            var relatedObjects = new List<IssueRelation>();
            if (result_1 != null)
            {
                foreach (IEnumerable<IssueRelation> item in result_1)
                {
                    // Takes the first relation of each row; an empty row adds null.
                    relatedObjects.Add(item.FirstOrDefault());
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the form used for the issue and returns its attributes with tab, section and order
        /// positions and their selected conditions. It first looks for forms matching both issue
        /// category and type, falling back to type alone when none match; the first form found is
        /// used. Only conditions of type AttributeCondition or IsVisible, or whose left operand
        /// contains the role path, are kept.
        /// </summary>
        private async Task<List<FormAttributeOrderIndex>> GetIssueFormAttributesOrderAndUserConditions(Guid issueId, bool isAgent)
        {
            // Retrieve the issue type associated with the issue ID
            var issueTypeId = await GetIssueTypeId(issueId);
            var issueCategoryId = await GetIssueCategoryId(issueId);

            // A new repository shares this context and mapper; a null issue type id is passed as
            // Guid.Empty.
            var result = await new FormDefinitionDAORepository(_context, mapper).GetAllIssueFormDefinition(new GetIssueFormDefinitionListQuery { IssueCategoryId = issueCategoryId, IssueTypeId = issueTypeId.GetValueOrDefault(), IsAgent = isAgent });

            var forms = result.Data;

            // Fallback when no form is tied to the category: search by issue type only.
            if (!forms.Any())
            {
                result = await new FormDefinitionDAORepository(_context, mapper).GetAllIssueFormDefinition(new GetIssueFormDefinitionListQuery { IssueTypeId = issueTypeId.GetValueOrDefault(), IsAgent = isAgent });

                // TabIndex becomes the tab's order index, or 0 for attributes without a tab.
                forms = result.Data;
            }


            // Retrieve the form ID associated with the issue type
            var formId = forms.FirstOrDefault()?.Id;

            // Retrieve the attribute form and order index for the form ID
            var result_ = await _context.FormAttribute.Where(x => x.FormId == formId).Select(x => new FormAttributeOrderIndex
            {
                AttributeId = x.AttributeId,
                TabIndex = x.FormAttributeTabId.HasValue ? x.FormAttributeTab.OrderIndex : 0,
                LayoutSectionNumber = x.LayoutSectionNumber,
                LayoutOrderIndex = x.LayoutOrderIndex,
                Conditions = x.FormAttributeCondition.Where(c => c.ConditionType == ConditionType.AttributeCondition || c.LeftOperandValue.Contains("LoggedUser.Roles.Any.Id") || c.ConditionType == ConditionType.IsVisible).Select(c => new Domain.Entities.Forms.FormAttributeCondition
                {
                    Id = c.Id,
                    ConditionType = c.ConditionType,
                    Operator = c.Operator,
                    LeftOperandValue = c.LeftOperandValue,
                    LeftOperandAttributeId = c.LeftOperandAttributeId,
                    RightOperandValue = c.RightOperandValue,
                    FormAttributeId = c.FormAttributeId
                }).ToList(),
            }).ToListAsync();

            // List order is whatever the database returns; callers look entries up by AttributeId.
            return result_;
        }
        }
            }

