/*
 * Builds the help-desk widget view of one issue for the current tenant. It reads the issue's end
 * user, form and submitted attribute order, then the Helpdesk attribute groups with their
 * non-dynamic attributes, and checks whether any of the issue's items carry values for dynamic
 * attributes. Without such items it returns only the static groups. Otherwise it joins the dynamic
 * definitions with their item values, related dataset rows and the parsed order string into one
 * dynamic field entry plus a list of form conditions. Every query filters by the tenant id from
 * `_tenantProvider`, including those that call `IgnoreQueryFilters`.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, IssueEF>
{
    /// <summary>
    /// Loads every IssueData row of the issue for the current tenant and hands the list to
    /// `CastValuesToList`. Global query filters are switched off, so the explicit `CompanyId` test
    /// is the only tenant restriction here.
    /// </summary>
    private async Task<List<AttributeDisplayValueDto>> GetAttrValues(Guid issueId)
    {
        var attrValues = await _dbContext.IssueData
                                         .IgnoreQueryFilters()
                                         .Where(x => x.CompanyId == _tenantProvider.TenantId && x.IssueId == issueId)
                                         .ToListAsync();

        return await CastValuesToList(attrValues);
    }

    /// <summary>
    /// A null `isAgent` counts as false. An issue id not found for the tenant yields a successful
    /// result holding null rather than a failure.
    /// </summary>
    public async Task<DataAccessResult<IssueWidgetAttributeDto?>> GetIssueWidgetProperties(Guid issueId, bool? isAgent)
    {
        var attrValues = await _dbContext.IssueData
            .IgnoreQueryFilters()
            .Where(x => x.CompanyId == _tenantProvider.TenantId && x.IssueId == issueId)
            .Select(x => new AttributeValues_
            {
                AttributeId = x.AttributeDefinitionId,
                Value = x.Value
            }).ToListAsync();

        // Filtering by both tenant and issue id gives at most one row. Only the raw
        // `SubmittedFormAttributeOrders` text is needed, because it is parsed in memory below.
        var formOrderIndexes = await _dbContext.Issues
        .Where(x => x.CompanyId == _tenantProvider.TenantId && x.Id == issueId)
        .Select(x => new
        {
            IssueId = x.Id,
            SubmittedFormAttributeOrders = x.SubmittedFormAttributeOrders
        })
        .ToListAsync();

        // Only the first pair of the order string is read: the text before the first ':' must
        // parse as a Guid, and the text between that ':' and the next ';' must parse as a double
        // in the current culture. A failed parse gives `Guid.Empty` or 1. For example,
        // "7d1e…:2.53;9a0c…:4" yields the first Guid with 2.53, and the second pair is ignored.
        var concatenated = formOrderIndexes.Select(x => new FormAttributeOrderIndex
        {
            AttributeId = Guid.TryParse(String.Concat(x.SubmittedFormAttributeOrders.TakeWhile(c => c != ':')), out Guid parsed) ? parsed : Guid.Empty,
            OrderIndex = double.TryParse(
                String.Concat(x.SubmittedFormAttributeOrders.SkipWhile(c => c != ':').Skip(1).TakeWhile(c => c != ';')),
                out double parsednum) ? parsednum : 1,
            IssueId = x.IssueId
        })
        .ToList();

        // `SubmissionFormAttributeOrder` keeps the unparsed order string so the caller still
        // receives every pair.
        var list = await _dbContext.Issues
            .Where(x => x.CompanyId == _tenantProvider.TenantId && x.Id == issueId)
            .Select(x => new IssueWidgetAttributeDto
            {
                IssueId = issueId,
                EndUser = _mapper.Map<LoginUserByFormInfoDTO>(x.EndUser),
                FormId = x.FormId,
                SubmissionFormAttributeOrder = x.SubmittedFormAttributeOrders
            })
            .FirstOrDefaultAsync();

        if (list == null)
            return DataAccessResult<IssueWidgetAttributeDto?>.Success(null);

        // For non-agent callers these system names drop out of the attribute query below, so
        // closing, response and SLA timestamps are hidden from them.
        var isAgentValue = isAgent == true;
        var exclude = new List<string>();
        if (!isAgentValue)
        {
            exclude.AddRange(new[]
            {
            "hd_closed_date",
            "hd_closed_time",
            "hd_response_date",
            "hd_response_time",
            "hd_response_date_utc",
            "hd_response_date_utc_date",
            "hd_response_date_utc_time",
            "hd_SLA_response_date_utc",
            "hd_SLA_response_date_utc_utc",
            "hd_SLA_response_date_utc_time"
            });
        }

        // The category filter goes through `AttributeGroup.AttributeCategory`, while the group key
        // uses the definition's own `AttributeCategory`. Groups are ordered by category name
        // descending, then by group order index. A group whose members are all dynamic still
        // appears, with an empty `StaticAttributes`, and every static attribute gets the fixed
        // order 1.0.
        var grouped = await _dbContext.AttributeDefinitions
            .Include(x => x.AttributeGroup)
            .Include(x => x.AttributeCategory)
            .Where(x =>
                x.CompanyId == _tenantProvider.TenantId &&
                x.AttributeGroup.AttributeCategory.Name == "Helpdesk" &&
                !exclude.Contains(x.SystemName))
            .AsNoTracking()
            .GroupBy(x => new
            {
                GroupName = x.AttributeGroup != null ? x.AttributeGroup.Name : "",
                x.AttributeGroup!.ParentId,
                CategoryName = x.AttributeCategory != null ? x.AttributeCategory.Name : "",
                OrderIndex = x.AttributeGroup != null ? x.AttributeGroup.OrderIndex : 0
            })
            .Select(g => new
            {
                g.Key.GroupName,
                g.Key.ParentId,
                g.Key.CategoryName,
                g.Key.OrderIndex,

                /* ONLY STATIC */
                StaticAttributes = g
                    .Where(x => x.ControlType != "dynamic")
                    .Select(x => new
                    {
                        LabelName = x.LabelName,
                        DisplayType = x.ControlType,
                        SystemName = x.SystemName,
                        AttributeId = x.Id,
                        OrderIndex = 1.0
                    })
            })
            .OrderByDescending(x => x.CategoryName)
            .ThenBy(x => x.OrderIndex)
            .ToListAsync();

        // These ids cover every dynamic definition of the tenant, not only Helpdesk ones. They are
        // narrowed by the item queries that follow.
        var dynamicAttributeIds = await _dbContext.AttributeDefinitions
            .Where(x =>
                x.CompanyId == _tenantProvider.TenantId &&
                x.ControlType == "dynamic")
            .Select(x => x.Id)
            .ToListAsync();

        // The correlated subquery finds each item's owning issue. The result is the distinct list
        // of this issue's item ids that hold a value for any dynamic definition.
        var dynamicItemData = await _dbContext.ItemData
            .Where(x =>
                x.CompanyId == _tenantProvider.TenantId &&
                dynamicAttributeIds.Contains(x.AttributeDefinitionId))
            .GroupBy(x => new
            {
                x.ItemId,
                x.AttributeDefinitionId
            })
            .Select(g => new
            {
                ItemId = g.Key.ItemId,
                AttributeId = g.Key.AttributeDefinitionId,
                IssueId = _dbContext.Items
                    .Where(i => i.Id == g.Key.ItemId)
                    .Select(i => i.IssueId)
                    .FirstOrDefault()
            })
            .Where(x => x.IssueId == issueId)
            .Select(x => x.ItemId)
            .Distinct()
            .ToListAsync();

        // With no dynamic items, the reply has the static groups and nothing else:
        // `DynamicFieldData` and `FormAttributeConditions` stay unset.
        if (!dynamicItemData.Any())
        {
            // This mapping matches the one at the end of the method, so both return paths fill
            // `ResponseAttributeGroups` the same way.
            list.ResponseAttributeGroups = grouped
                .Select(x => new ResponseAttributeGroup
                {
                    GroupName = x.GroupName,
                    GroupParentId = x.ParentId,
                    ResponseAttributes = x.StaticAttributes.Select(c => new ResponseAttribute
                    {
                        LabelName = c.LabelName,
                        DisplayType = c.DisplayType,
                        SystemName = c.SystemName,
                        AttributeId = c.AttributeId,
                        OrderIndex = c.OrderIndex
                    }).ToList()
                }).ToList();

            return DataAccessResult<IssueWidgetAttributeDto?>.Success(list);
        }

        // `SourceColumnFirst` is the lowest-ordered column name of the definition's related
        // dataset, falling back to "Id" when the dataset has no columns or the definition has
        // none.
        var dynamicItemAttributes = await _dbContext.AttributeDefinitions
            .Where(x =>
                dynamicAttributeIds.Contains(x.Id) &&
                dynamicItemData.Contains(x.ItemId))
            .Select(x => new
            {
                RelatedDataSetId = x.RelatedDataSetId,
                SourceColumnFirst = _dbContext.RelatedDataSetColumns.IgnoreQueryFilters().Where(c => c.CompanyId == _tenantProvider.TenantId && c.RelatedDataSetId == x.RelatedDataSetId).OrderBy(c => c.OrderIndex).Select(c => c.ColumnInternalName).FirstOrDefault() ?? "Id",
                x.Id,
                x.SystemName,
                x.LabelName,
                x.OrderIndex,
                x.ControlType,
                x.AttributeInputType,
                x.ItemId,
                x.DependableAttributeDefinitionId,
                x.ExpectedConditions
            })
            .ToListAsync();

        var itemDataIds = dynamicItemAttributes.Select(x => x.Id).Distinct();

        // Value rows are loaded only for this issue's items carrying these definitions, and
        // grouping happens in memory.
        Dictionary<Guid, (Guid TextId, Guid GuidId)> pairsTest = (await _dbContext.ItemData
            .Where(x =>
                x.CompanyId == _tenantProvider.TenantId &&
                itemDataIds.Contains(x.AttributeDefinitionId) &&
                dynamicItemData.Contains(x.ItemId))
            .ToListAsync())
        .GroupBy(x => x.AttributeDefinitionId)
        .Select(g => new
        {
            AttributeDefinitionId = g.Key,
            Items = g.ToList()
        })
        .ToDictionary(x => x.AttributeDefinitionId, x =>
        {
            // Within each definition's rows, `TextId` is the row id of the first value that is not
            // a Guid (or of the first row if all are Guids). `GuidId` is the first value that
            // parses as a Guid, else `Guid.Empty`. For example, values "Laptop" and "5c3f…" give
            // the "Laptop" row's id and 5c3f….
            var textValue = x.Items.FirstOrDefault(a => !Guid.TryParse(a.Value, out _)) ?? x.Items.First();
            var guidValue = x.Items.FirstOrDefault(a => Guid.TryParse(a.Value, out _))?.Value ?? Guid.Empty.ToString();
            return (TextId: textValue.Id, GuidId: Guid.Parse(guidValue));
        });

        // Only definitions linked to a dataset contribute an id, and duplicates are removed so
        // each dataset's rows are loaded once.
        var listOfRelatedDatasetIds = dynamicItemAttributes
            .Where(x => x.RelatedDataSetId.HasValue)
            .Select(x => x.RelatedDataSetId!.Value)
            .Distinct()
            .ToList();

        var relatedDatasetData = await _dbContext.RelatedDataSetRows
            .IgnoreQueryFilters()
            .Where(x => x.CompanyId == _tenantProvider.TenantId && listOfRelatedDatasetIds.Contains(x.RelatedDataSetId))
            .ToListAsync();

        // For each dataset, this takes the name and id of the first row in the order the query
        // returned them, since no sort is applied.
        var relatednameiddatasetLookup = relatedDatasetData
            .GroupBy(x => x.RelatedDataSetId)
            .ToDictionary(g => g.Key, g => (g.Select(c => c.Name).First(), g.Select(c => c.Id).First()));

        // All rows are kept per dataset so `dynamicapath` can later pick the row matching a
        // definition's `SystemName`.
        var rowDataLookup = relatedDatasetData
            .GroupBy(x => x.RelatedDataSetId)
            .ToDictionary(g => g.Key, g => g.ToList());

        // Entries whose attribute failed to parse are dropped. Because `concatenated` has at most
        // one entry, there is at most one issue and one attribute here, and the deconstruction
        // below yields a null `orderIndexes` when nothing is left. `AdditionGroup` joins the
        // definition's `OrderIndex` with the fractional part of the stored order times ten, for
        // example 2.53 → 25.3 − 25 → "0.30000", giving "4+0.30000" for order 4. It uses "1" when
        // no stored order exists.
        var dynamicOrderIndexes = concatenated
            .Where(x => x.AttributeId != Guid.Empty)
            .GroupBy(x => x.IssueId)
            .ToDictionary(
                g => g.Key,
                g => g.ToDictionary(x => x.AttributeId, x => x.OrderIndex)
            );

        (_, Dictionary<Guid, double> orderIndexes) = dynamicOrderIndexes.FirstOrDefault();

        // Rows are grouped by all selected fields, so each group is one distinct definition. Its
        // `AttributeValue` is a JSON array that pairs the `pairsTest` ids (or empty Guids) with
        // column, system name and label. `dynamicapath` is the `RowData` of the dataset row whose
        // id matches `SystemName`, ignoring case. Only the first group becomes `DynamicFieldData`,
        // and it is null when `dynamicItemAttributes` is empty.
        IssueWidgetAttributeValueDto? dynamicFieldData = dynamicItemAttributes
            .GroupBy(x => new
            {
                x.Id,
                x.SourceColumnFirst,
                x.RelatedDataSetId,
                x.SystemName,
                x.LabelName,
                x.OrderIndex,
                x.ControlType,
                x.DependableAttributeDefinitionId,
                x.ItemId,
                x.ExpectedConditions,
                x.AttributeInputType
            })
            .Select(g => new
            {
                g.Key.Id,
                g.Key.SourceColumnFirst,
                g.Key.RelatedDataSetId,
                g.Key.SystemName,
                g.Key.LabelName,
                g.Key.OrderIndex,
                g.Key.ControlType,
                g.Key.DependableAttributeDefinitionId,
                g.Key.ItemId,
                g.Key.ExpectedConditions,
                g.Key.AttributeInputType,
                AttributeValues = g.Select(x =>
                    pairsTest.TryGetValue(x.Id, out var mapping)
                        ? new
                        {
                            TextId = mapping.TextId,
                            GuidId = mapping.GuidId,
                            Attribute = x.SourceColumnFirst,
                            Value = x.SystemName,
                            Text = x.LabelName
                        }
                        : new
                        {
                            TextId = Guid.Empty,
                            GuidId = Guid.Empty,
                            Attribute = x.SourceColumnFirst,
                            Value = x.SystemName,
                            Text = x.LabelName
                        })
            })
            .Select(g => new IssueWidgetAttributeValueDto
            {
                AttributeValue = JsonSerializer.Serialize(g.AttributeValues.ToList()),
                AttributeType = g.Id.ToString(),
                OrderIndex = 0,
                Contains = g.SourceColumnFirst,
                Value = g.SystemName,
                RelatedDataSetId = g.RelatedDataSetId,
                RelatedDataSetName = relatednameiddatasetLookup.TryGetValue(g.RelatedDataSetId ?? Guid.Empty, out var name) ? name.Item1 : string.Empty,
                RelatedDataSetGuidId = relatednameiddatasetLookup.TryGetValue(g.RelatedDataSetId ?? Guid.Empty, out var id) ? id.Item2 : Guid.Empty,
                IssueId = issueId,
                AttributeDataType = g.AttributeInputType,
                AdditionGroup = g.OrderIndex.ToString() + "+" +
                (orderIndexes != null && orderIndexes.TryGetValue(g.Id, out double orderindex)
                    ? ((orderindex * 10.0) - ((int)(orderindex * 10.0))).ToString("0.00000", CultureInfo.InvariantCulture)
                        .Replace(",", ".")
                    : "1"),
                DependableAttributeDefinitionId = g.DependableAttributeDefinitionId,
                dynamicapath = rowDataLookup.TryGetValue(g.RelatedDataSetId ?? Guid.Empty, out var rows)
                    ? rows
                        .Where(x => x.Id.ToString().ToLower() == g.SystemName.ToLower())
                        .Select(x => x.RowData)
                        .FirstOrDefault()
                    : null
            })
            .FirstOrDefault();

        list.DynamicFieldData = dynamicFieldData;
        // One condition entry is created per dynamic definition row. Blank `ExpectedConditions`
        // become an empty list, and any other text must be valid JSON, or `JsonSerializer` throws.
        list.FormAttributeConditions = dynamicItemAttributes.Select((c) => new ExpectedCondition()
        {
            DependableAttributeDefinitionId = c.DependableAttributeDefinitionId,
            ExpectedConditions = String.IsNullOrWhiteSpace(c.ExpectedConditions) ? new List<Pelbefen.Domain.Entities.Forms.FormAttributeCondition>() : JsonSerializer.Deserialize<List<Pelbefen.Domain.Entities.Forms.FormAttributeCondition>>(c.ExpectedConditions)
        }).ToList();
        list.ResponseAttributeGroups = grouped.Select(x => new ResponseAttributeGroup() 
        {
            GroupName = x.GroupName,
            GroupParentId = x.ParentId,
            ResponseAttributes = x.StaticAttributes.Select(c => new ResponseAttribute()
            {
                LabelName = c.LabelName,
                DisplayType = c.DisplayType,
                SystemName = c.SystemName,
                AttributeId = c.AttributeId,
                OrderIndex = c.OrderIndex
            }).ToList()
        }).ToList();

        // The result combines the issue header, the static groups, the dynamic field entry and the
        // form conditions.
        return DataAccessResult<IssueWidgetAttributeDto?>.Success(list);
    }
}
