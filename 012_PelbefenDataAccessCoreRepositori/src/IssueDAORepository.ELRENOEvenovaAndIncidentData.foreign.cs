/*
 * Reads attribute values and report rows for tickets and configuration items from the database,
 * partly through LINQ and partly through raw SQL, and writes nothing back. Three helpers each load
 * one attribute value for an issue or configuration item and the extended values stored under it,
 * and flatten them into an AttributeProtocolDto list whose first entry is the top-level value. The
 * two report methods follow the same path: raw queries select the candidate rows, one batched
 * query fetches their attribute values with the id list passed as JSON, the attribute rows are
 * reduced per id into a name-to-value dictionary, and one report item is built per distinct id.
 * The helpers' LINQ queries use AsNoTracking, so the loaded entities are not tracked by the
 * context.
 */
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Internal;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Dynamic.Core.Tokenizer;
using System.Reflection.Emit;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Prefetch all AttributeProtocol DTOs for a given Issue well in advance and map to one usable easily by our protocol model. 
        /// </summary>
        /// <param name="issueId">the issue id</param>
        /// <returns>List of AttributeProtocollDtos as Attributes can span to multiple levels.</returns>
        async Task<List<AttributeProtocolDto>> QueryGetIssueAttributeValues(Guid issueId)
        {
            // Issue id is the key, so at most one row comes back. Its AttributeValue navigation
            // supplies the top-level value, and the "Default" group name replaces the stored group
            // for the defaults group.
            var issueAttributes = await _context.Issue
                .AsNoTracking()
                .Where(x => x.Id == issueId)
                .Select(x => new
                {
                    x.Id,
                    AttributeValueId = x.AttributeValue.Id,
                    Definition = x.AttributeValue.AttributeDefinition.Id,
                    Name = x.AttributeValue.AttributeDefinition.Name.Value,
                    Type = x.AttributeValue.AttributeDefinition.DataType.SystemName,
                    Group = x.AttributeValue.AttributeDefinition.Name.Translation.AttributeGroup.System.Id == SystemDataConstants.IssueAttributeGroups.Defaults ? "Default" : x.AttributeValue.AttributeDefinition.AttributeGroup,
                    NumericValue = x.AttributeValue.NumericValue,
                    DateTimeValue = x.AttributeValue.DateTimeValue,
                    BooleanValue = x.AttributeValue.BooleanValue,
                    TextValue = x.AttributeValue.TextValue,
                    EntityReferenceValue = x.AttributeValue.EntityReferenceValue,
                    EntityReferencePath = x.AttributeValue.EntityReferencePath,
                    ParentEntityReferenceValue = x.AttributeValue.ParentEntityReferenceValue,
                })
                .FirstOrDefaultAsync();

            // start collecting results.
            List<AttributeProtocolDto> results = new List<AttributeProtocolDto>();

            // An unknown issue gives an empty list, never null.
            if (issueAttributes is null)
                return results;

            // Null group, name and type become empty strings, so consumers never see null there.
            // Numbers go through ToString in the current culture and dates use the fixed pattern
            // "yyyy-MM-dd HH:mm:ss", for example 2024-03-05 14:07:00. ExtendedAttributeValueId is
            // left unset here, which sets this entry apart from the extended entries added below.
            AttributeProtocolDto issueAttributeValue = new AttributeProtocolDto
            {
                AttributeDefinitionId = issueAttributes.Definition,
                GroupName = issueAttributes.Group ?? string.Empty,
                AttributeName = issueAttributes.Name ?? string.Empty,
                Type = issueAttributes.Type ?? string.Empty,
                NumericValue = issueAttributes.NumericValue?.ToString(),
                DateTimeValue = issueAttributes.DateTimeValue?.ToString("yyyy-MM-dd HH:mm:ss"),
                BooleanValue = issueAttributes.BooleanValue,
                TextValue = issueAttributes.TextValue,
                ReferenceId = issueAttributes.EntityReferenceValue?.ToString(),
                ReferenceText = issueAttributes.EntityReferencePath
            };

            // Added before any extended value, so index 0 of a non-empty result is the top-level
            // attribute value.
            results.Add(issueAttributeValue);

            // Extended values are fetched only when the projected attribute value id is non-empty.
            // They follow the top-level entry in the result order.
            if (issueAttributes.AttributeValueId != Guid.Empty)
            {
                // Loads the child values whose ParentAttributeValueId points at the top-level
                // value. No ordering is applied, so the order of the extended entries is whatever
                // the database returns.
                var extendedAttributeValues = await _context.ExtendedAttributeValue
                    .AsNoTracking()
                    .Where(x => x.ParentAttributeValueId == issueAttributes.AttributeValueId)
                    .Select(x => new
                    {
                        x.Id,
                        DefinitionId = x.AttributeDefinition.Id,
                        Name = x.AttributeDefinition.Name.Value,
                        Type = x.AttributeDefinition.DataType.SystemName,
                        Group = x.AttributeDefinition.Name.Translation.AttributeGroup.System.Id == SystemDataConstants.IssueAttributeGroups.Defaults ? "Default" : x.AttributeDefinition.AttributeGroup,
                        x.NumericValue,
                        x.DateTimeValue,
                        x.BooleanValue,
                        x.TextValue,
                        x.EntityReferenceValue,
                        x.EntityReferencePath,
                    }).ToListAsync();

                // Each extended entry carries its own ExtendedAttributeValueId and is converted
                // with the same null and format rules as the top-level entry.
                results.AddRange(extendedAttributeValues.Select(x => new AttributeProtocolDto
                {
                    ExtendedAttributeValueId = x.Id,
                    AttributeDefinitionId = x.DefinitionId,
                    GroupName = x.Group ?? string.Empty,
                    AttributeName = x.Name ?? string.Empty,
                    Type = x.Type ?? string.Empty,
                    NumericValue = x.NumericValue?.ToString(),
                    DateTimeValue = x.DateTimeValue?.ToString("yyyy-MM-dd HH:mm:ss"),
                    BooleanValue = x.BooleanValue,
                    TextValue = x.TextValue,
                    ReferenceId = x.EntityReferenceValue?.ToString(),
                    ReferenceText = x.EntityReferencePath,
                }));
            }


            // Either empty for an unknown issue, or one top-level entry followed by zero or more
            // extended entries.
            return results;
        }

        /// <summary>
        /// Prefetch all AttributeProtocol DTOs for a given Configurationitem well in advance and map to one usable easily by our protocol model. 
        /// </summary>
        /// <param name="configurationItemId">the ci id</param>
        /// <returns>List of AttributeProtocollDtos as Attributes can span to multiple levels.</returns>
        async Task<List<AttributeProtocolDto>> QueryGetConfigurationItemAttributeValues(Guid configurationItemId)
        {
            // Filters on ConfigurationItemId; only the first match is used.
            var configurationItemAttributes = await _context.ConfigurationItemInOrganization
                .AsNoTracking()
                .SelectMany(x => x.AttributeValues)
                .Where(x => x.ConfigurationItemId == configurationItemId)
                .Select(x => new
                {
                    x.Id,
                    AttributeValueId = x.AttributeValue.Id,
                    Definition = x.AttributeValue.AttributeDefinition.Id,
                    Name = x.AttributeValue.AttributeDefinition.Name.Value,
                    Type = x.AttributeValue.AttributeDefinition.DataType.SystemName,
                    Group = x.AttributeValue.AttributeDefinition.Name.Translation.AttributeGroup.System.Id == SystemDataConstants.IssueAttributeGroups.Defaults ? "Default" : x.AttributeValue.AttributeDefinition.AttributeGroup,
                    NumericValue = x.AttributeValue.NumericValue,
                    DateTimeValue = x.AttributeValue.DateTimeValue,
                    BooleanValue = x.AttributeValue.BooleanValue,
                    TextValue = x.AttributeValue.TextValue,
                    EntityReferenceValue = x.AttributeValue.EntityReferenceValue,
                    EntityReferencePath = x.AttributeValue.EntityReferencePath,
                    ParentEntityReferenceValue = x.AttributeValue.ParentEntityReferenceValue,
                })
                .FirstOrDefaultAsync();

            // start collecting results.
            List<AttributeProtocolDto> results = new List<AttributeProtocolDto>();

            // With no attribute value for the configuration item, the empty list is returned
            // rather than null.
            if (configurationItemAttributes is null)
                return results;

            // Built with the same conversions as the issue helper: empty strings for missing
            // names, culture-dependent number text and "yyyy-MM-dd HH:mm:ss" dates.
            AttributeProtocolDto configurationItemAttributeValue = new AttributeProtocolDto
            {
                AttributeDefinitionId = configurationItemAttributes.Definition,
                GroupName = configurationItemAttributes.Group ?? string.Empty,
                AttributeName = configurationItemAttributes.Name ?? string.Empty,
                Type = configurationItemAttributes.Type ?? string.Empty,
                NumericValue = configurationItemAttributes.NumericValue?.ToString(),
                DateTimeValue = configurationItemAttributes.DateTimeValue?.ToString("yyyy-MM-dd HH:mm:ss"),
                BooleanValue = configurationItemAttributes.BooleanValue,
                TextValue = configurationItemAttributes.TextValue,
                ReferenceId = configurationItemAttributes.EntityReferenceValue?.ToString(),
                ReferenceText = configurationItemAttributes.EntityReferencePath
            };

            // Placed first, so the extended values added below always follow it.
            results.Add(configurationItemAttributeValue);

            // The extended lookup is skipped when the projected attribute value id is Guid.Empty,
            // leaving a single-entry list.
            if (configurationItemAttributes.AttributeValueId != Guid.Empty)
            {
                // Children are matched on ParentAttributeValueId and come back in database order,
                // with no sort applied.
                var extendedAttributeValues = await _context.ExtendedAttributeValue
                    .AsNoTracking()
                    .Where(x => x.ParentAttributeValueId == configurationItemAttributes.AttributeValueId)
                    .Select(x => new
                    {
                        x.Id,
                        DefinitionId = x.AttributeDefinition.Id,
                        Name = x.AttributeDefinition.Name.Value,
                        Type = x.AttributeDefinition.DataType.SystemName,
                        Group = x.AttributeDefinition.Name.Translation.AttributeGroup.System.Id == SystemDataConstants.IssueAttributeGroups.Defaults ? "Default" : x.AttributeDefinition.AttributeGroup,
                        x.NumericValue,
                        x.DateTimeValue,
                        x.BooleanValue,
                        x.TextValue,
                        x.EntityReferenceValue,
                        x.EntityReferencePath,
                    }).ToListAsync();

                // Extended entries set ExtendedAttributeValueId, which the top-level entry leaves
                // empty.
                results.AddRange(extendedAttributeValues.Select(x => new AttributeProtocolDto
                {
                    ExtendedAttributeValueId = x.Id,
                    AttributeDefinitionId = x.DefinitionId,
                    GroupName = x.Group ?? string.Empty,
                    AttributeName = x.Name ?? string.Empty,
                    Type = x.Type ?? string.Empty,
                    NumericValue = x.NumericValue?.ToString(),
                    DateTimeValue = x.DateTimeValue?.ToString("yyyy-MM-dd HH:mm:ss"),
                    BooleanValue = x.BooleanValue,
                    TextValue = x.TextValue,
                    ReferenceId = x.EntityReferenceValue?.ToString(),
                    ReferenceText = x.EntityReferencePath,
                }));
            }


            // Same shape as the issue helper: the top-level entry first, then any extended
            // entries.
            return results;
        }

        /// <summary>
        /// Prefetch all AttributeProtocol DTOs for a given Configurationitem well in advance and map to one usable easily by our protocol model. 
        /// </summary>
        /// <param name="configurationItemId">the ci id</param>
        /// <returns>List of AttributeProtocollDtos as Attributes can span to multiple levels.</returns>
        async Task<List<AttributeProtocolDto>> QueryGetConfigurationItemRelationAttributeValues(Guid configurationItemId)
        {
            // Filters on ConfigurationItemId and takes only the first link; other links for the
            // same item are not included.
            var configurationItemAttributes = await _context.ConfigurationItemInOrganization
                .AsNoTracking()
                .SelectMany(x => x.AttributeValues)
                .Where(x => x.ConfigurationItemId == configurationItemId)
                .Select(x => new
                {
                    x.Id,
                    AttributeValueId = x.AttributeValue.Id,
                    Definition = x.AttributeValue.AttributeDefinition.Id,
                    Name = x.AttributeValue.AttributeDefinition.Name.Value,
                    Type = x.AttributeValue.AttributeDefinition.DataType.SystemName,
                    Group = x.AttributeValue.AttributeDefinition.Name.Translation.AttributeGroup.System.Id == SystemDataConstants.IssueAttributeGroups.Defaults ? "Default" : x.AttributeValue.AttributeDefinition.AttributeGroup,
                    NumericValue = x.AttributeValue.NumericValue,
                    DateTimeValue = x.AttributeValue.DateTimeValue,
                    BooleanValue = x.AttributeValue.BooleanValue,
                    TextValue = x.AttributeValue.TextValue,
                    EntityReferenceValue = x.AttributeValue.EntityReferenceValue,
                    EntityReferencePath = x.AttributeValue.EntityReferencePath,
                    ParentEntityReferenceValue = x.AttributeValue.ParentEntityReferenceValue,
                })
                .FirstOrDefaultAsync();

            // start collecting results.
            List<AttributeProtocolDto> results = new List<AttributeProtocolDto>();

            // An item with no attribute value yields an empty list, never null.
            if (configurationItemAttributes is null)
                return results;

            // Converted with the same rules as the other two helpers, so the three results can be
            // handled the same way.
            AttributeProtocolDto configurationItemAttributeValue = new AttributeProtocolDto
            {
                AttributeDefinitionId = configurationItemAttributes.Definition,
                GroupName = configurationItemAttributes.Group ?? string.Empty,
                AttributeName = configurationItemAttributes.Name ?? string.Empty,
                Type = configurationItemAttributes.Type ?? string.Empty,
                NumericValue = configurationItemAttributes.NumericValue?.ToString(),
                DateTimeValue = configurationItemAttributes.DateTimeValue?.ToString("yyyy-MM-dd HH:mm:ss"),
                BooleanValue = configurationItemAttributes.BooleanValue,
                TextValue = configurationItemAttributes.TextValue,
                ReferenceId = configurationItemAttributes.EntityReferenceValue?.ToString(),
                ReferenceText = configurationItemAttributes.EntityReferencePath
            };

            // The top-level entry goes in first; extended values are appended after it.
            results.Add(configurationItemAttributeValue);

            // Without a non-empty attribute value id there is nothing to look up, and the list
            // keeps one entry.
            if (configurationItemAttributes.AttributeValueId != Guid.Empty)
            {
                // Extended values are selected by parent id only, with no ordering.
                var extendedAttributeValues = await _context.ExtendedAttributeValue
                    .AsNoTracking()
                    .Where(x => x.ParentAttributeValueId == configurationItemAttributes.AttributeValueId)
                    .Select(x => new
                    {
                        x.Id,
                        DefinitionId = x.AttributeDefinition.Id,
                        Name = x.AttributeDefinition.Name.Value,
                        Type = x.AttributeDefinition.DataType.SystemName,
                        Group = x.AttributeDefinition.Name.Translation.AttributeGroup.System.Id == SystemDataConstants.IssueAttributeGroups.Defaults ? "Default" : x.AttributeDefinition.AttributeGroup,
                        x.NumericValue,
                        x.DateTimeValue,
                        x.BooleanValue,
                        x.TextValue,
                        x.EntityReferenceValue,
                        x.EntityReferencePath,
                    }).ToListAsync();

                // Each extended entry keeps its own id in ExtendedAttributeValueId.
                results.AddRange(extendedAttributeValues.Select(x => new AttributeProtocolDto
                {
                    ExtendedAttributeValueId = x.Id,
                    AttributeDefinitionId = x.DefinitionId,
                    GroupName = x.Group ?? string.Empty,
                    AttributeName = x.Name ?? string.Empty,
                    Type = x.Type ?? string.Empty,
                    NumericValue = x.NumericValue?.ToString(),
                    DateTimeValue = x.DateTimeValue?.ToString("yyyy-MM-dd HH:mm:ss"),
                    BooleanValue = x.BooleanValue,
                    TextValue = x.TextValue,
                    ReferenceId = x.EntityReferenceValue?.ToString(),
                    ReferenceText = x.EntityReferencePath,
                }));
            }


            // Same result shape as the two helpers above.
            return results;

        // Builds the monthly report rows from two raw candidate queries, a per-organization ticket
        // count, one category name and a batch of attribute values. The interpolated dates in the
        // SqlQuery strings are sent as SQL parameters, not pasted into the text. The ticket query
        // lets the close date run 30 days past dateTo: with dateFrom 1 March and dateTo 31 March,
        // tickets closed from 1 March to 30 April qualify. The count query instead takes tickets
        // closed inside the window and created at least 30 days before dateFrom, so a ticket
        // created 40 days earlier counts and one created 10 days earlier does not.
        public async Task<List<ELRENOEnovaReportItem>> GetELRENOEvenovaReportData(
            DateTime dateFrom,
            DateTime dateTo,
            List<Guid> categoryIds)
        {
            // Raw query 1: MPCC support cases created by/for the period within configured categories.
            // Filters: closed state, not trashed, no error state, closed within 30 days.
            var rows = await _context.Database
                .SqlQuery<ELRENOEnovaRow>($"""
                    SELECT
                        i.Id            AS Id,
                        i.Number        AS Number,
                        i.OriginatorId  AS OriginatorId,
                        i.CreatedDate   AS CreatedDate,
                        i.Title         AS Title,
                        c.Id            AS CoreCustomerId,
                        e.OrganizationId AS EnovaOrganizationId,
                        o.ReferenceId   AS ReferenceId
                    FROM Issue i
                    JOIN Category cat
                        ON cat.Id = i.CategoryId
                        AND cat.SystemId IN (
                            'dcf3d33f-de40-45d1-961b-cfa55a79026a',
                            'c3127754-6dab-4999-829a-cfa11d627982'
                        )
                    LEFT JOIN AdvancedData ad
                        ON i.Id = ad.ParentId AND ad.TypeSystemName = 'ENOVA'
                    LEFT JOIN Enova e
                        ON ad.EnovaId = e.Id
                    LEFT JOIN Organization o
                        ON e.OrganizationId = o.Id
                    LEFT JOIN CorePerson c
                        ON c.Id = i.OriginatorId
                    LEFT JOIN Supervisor s
                        ON s.IssueId = i.Id
                    LEFT JOIN CoreOrganization coa
                        ON coa.Id = i.OrganizationAffectedId
                    LEFT JOIN CorePerson pa
                        ON pa.Id = i.PersonAffectedId
                    WHERE i.StateId = 'f08cdc45-2b97-4dcd-b1b2-b2fb6a3be1a5'
                      AND i.TrashedDate IS NULL
                      AND i.StatusId != 'f62fea3c-6d89-4824-86eb-896efe1e41e5'
                      AND i.ClosedDate >= {dateFrom}
                      AND i.ClosedDate <= {dateTo.AddDays(30)}
                      AND ((i.CreatedDate >= {dateFrom} AND i.CreatedDate <= {dateTo})
                           OR ((c.SystemId = '2dfd8d0f-022a-cef7-4a95-59fb39d2d62e'
                                OR pa.SystemId = '2dfd8d0f-022a-cef7-4a95-59fb39d2d62e')
                               AND coa.SystemId = '19e318bb-1a7f-5d69-e954-47307e6d9150'))
                    """)
                .ToListAsync();

            // Manually created configuration items — only those under the dedicated MPCC organization
            // (3fa2aa03-34c0-4c80-9411-a86282eca148) are included.
            var ciRows = await _context.Database
                .SqlQuery<ELRENOEnovaRow>($"""
                    SELECT
                        ci.Id               AS Id,
                        0                   AS Number,
                        ci.DataOwnerId      AS OriginatorId,
                        ci.CreatedDate      AS CreatedDate,
                        ci.Title            AS Title,
                        NULL                AS CoreCustomerId,
                        e.OrganizationId    AS EnovaOrganizationId,
                        o.ReferenceId       AS ReferenceId
                    FROM ConfigurationItem ci
                    JOIN ConfigurationItemInOrganization cio
                        ON cio.ConfigurationItemId = ci.Id
                        AND cio.ConfigurationItemInOrganizationId = '3fa2aa03-34c0-4c80-9411-a86282eca148'
                    LEFT JOIN AdvancedData ad
                        ON ci.Id = ad.ParentId AND ad.TypeSystemName = 'ENOVA_CONFIGURATIONITEM'
                    LEFT JOIN Enova e
                        ON ad.EnovaId = e.Id
                    LEFT JOIN Organization o
                        ON e.OrganizationId = o.Id
                    WHERE ci.RootId IS NULL
                      AND ci.CreatedDate >= {dateFrom}
                      AND ci.CreatedDate <= {dateTo}
                    """)
                .ToListAsync();

            // Configuration item rows carry Number 0 and a null CoreCustomerId, so in the report
            // they differ from tickets in those fields.
            var allRows = rows.Concat(ciRows).ToList();

            // Raw query 2: ticket counts per responsible org and ou across 30-day period before
            // the report window, across all select categories and same conditions as the main query.
            var countRows = await _context.Database
                .SqlQuery<ELRENOTicketCountRow>($"""
                    SELECT o.ReferenceId AS ReferenceId, s.OrganizationUnitId AS OrganizationUnitId, COUNT(*) AS TicketCount
                    FROM Issue i
                    JOIN Supervisor s     ON s.IssueId = i.Id
                    JOIN OrganizationUnit ou  ON s.OrganizationUnitId = ou.Id
                    JOIN Organization o   ON ou.OrganizationId = o.Id
                    JOIN CorePerson c     ON c.Id = i.OriginatorId
                    JOIN Category a       ON a.Id = i.CategoryId
                    JOIN CoreOrganization coa ON coa.Id = i.OrganizationAffectedId
                    JOIN CorePerson pa    ON pa.Id = i.PersonAffectedId
                    LEFT JOIN Person p    ON p.Id = s.PersonId
                    LEFT JOIN Person pt   ON pt.Id = s.StaffId
                    WHERE i.StateId = 'f08cdc45-2b97-4dcd-b1b2-b2fb6a3be1a5'
                      AND i.TrashedDate IS NULL
                      AND i.StatusId != 'f62fea3c-6d89-4824-86eb-896efe1e41e5'
                      AND a.SystemId IN (
                          'dcf3d33f-de40-45d1-961b-cfa55a79026a',
                          'c3127754-6dab-4999-829a-cfa11d627982'
                      )
                      AND (i.ClosedDate >= {dateFrom} AND i.ClosedDate <= {dateTo})
                      AND ((DATEADD(day, 30, i.CreatedDate) <= {dateFrom})
                           OR ((c.SystemId = '2dfd8d0f-022a-cef7-4a95-59fb39d2d62e'
                                OR pa.SystemId = '2dfd8d0f-022a-cef7-4a95-59fb39d2d62e')
                               AND coa.SystemId = '19e318bb-1a7f-5d69-e954-47307e6d9150'))
                    GROUP BY o.ReferenceId, s.OrganizationUnitId
                    """)
                .ToListAsync();

            // ToLookup accepts a null ReferenceId as a key, so rows without a reference id sum the
            // counts grouped under null.
            ILookup<string?, ELRENOTicketCountRow> countLookup = countRows.ToLookup(r => r.ReferenceId);

            // Attribute values are enumerated at report output time so the report reflects the
            // *current* configuration.
            var reportRequestedAttributes = new Dictionary<Guid, string>
            {
                [SystemDataConstants.CC_ATTRIBUTE_MINPAPIR]     = "MinPapir",
                [SystemDataConstants.CC_ATTRIBUTE_SYSTEM_NAME]  = "SystemNavn",
                [SystemDataConstants.CC_ATTRIBUTE_SLA]          = "SLA",
                [SystemDataConstants.CC_ATTRIBUTE_ANV]          = "Anvendelse",
                [SystemDataConstants.CC_ATTRIBUTE_STED]         = "Sted",
                [SystemDataConstants.CC_ATTRIBUTE_PROD]         = "Produktion",
                [SystemDataConstants.CC_ATTRIBUTE_REL]          = "Release",
                [SystemDataConstants.CC_ATTRIBUTE_UGEDAG]       = "Ugedag",
                [SystemDataConstants.CC_ATTRIBUTE_DO_NOT_USE]   = "AnätsEj",
                [SystemDataConstants.CC_ATTRIBUTE_INACTIVE]     = "Nukörs",
            };

            // Ids from both the ticket rows and the configuration item rows, with duplicates from
            // the Supervisor join removed before they are sent to SQL.
            var questionCiIds  = allRows.Select(r => r.Id).Distinct().ToList();
            // Only the display names (the dictionary values) are sent to SQL and matched against
            // a.Value; the Guid keys play no part in the query.
            var attrDefNames   = reportRequestedAttributes.Values.Distinct().ToList();

            // Finds a category for one configuration item with ReferenceId "477". The ids are
            // shuffled in memory, so when several items have different categories the chosen one
            // can differ between runs. Each id runs its own query, lazily, and only until a
            // non-null category is found.
            Guid? minpapirCategoryId = allRows
                .Where(r => r.ReferenceId == "477")
                .Select(r => r.Id)
                .Distinct()
                .OrderBy(x => Guid.NewGuid()) 
                .Select(id => _context.CategoryItem
                    .Where(ci => ci.ConfigurationItemInOrganizationId == id)
                    .Select(ci => (Guid?)ci.CategoryId)
                    .FirstOrDefault())
                .FirstOrDefault(c => c is not null);

            // When no category was found, the query runs with Guid.Empty. Either way, an absent
            // result ends up as an empty string.
            var minpapirNameResult = await _context.Database
                .SqlQueryRaw<string>(
                    @"SELECT a.Value FROM Category c
                      JOIN DataItemTranslation t ON t.Id = c.NameId
                      JOIN AttributeDefinitionName a ON a.Id = t.AttributeDefinitionNameId
                      WHERE c.Id = @p0",
                    minpapirCategoryId ?? Guid.Empty)
                .FirstOrDefaultAsync();
            // The name is read only in the "Lookup" branch of the attribute conversion below.
            string? minpapirCategoryName = minpapirNameResult ?? string.Empty;

            // Both id and name lists go in as single JSON string parameters that OPENJSON expands,
            // so the list length does not affect the SQL parameter count. The ids include issue
            // ids from the first query, not only configuration item ids.
            var attrsByCiRows = await _context.Database
                .SqlQueryRaw<(Guid ConfigurationItemInOrganizationId, string DefinitionName, string DataType, string? TextValue, decimal? NumericValue, DateTime? DateTimeValue, bool? BooleanValue, Guid? EntityReferenceValue, string? EntityReferencePath)>(
                    @"SELECT av.ConfigurationItemInOrganizationId, a.Value AS DefinitionName, dt.SystemName AS DataType,
                             av.TextValue, av.NumericValue, av.DateTimeValue, av.BooleanValue, av.EntityReferenceValue, av.EntityReferencePath
                      FROM AttributeValue av
                      INNER JOIN AttributeDefinition ad ON ad.Id = av.AttributeDefinitionId
                      INNER JOIN DataItemTranslation dt_ ON dt_.Id = ad.NameId
                      INNER JOIN DataItemTranslation ast ON ast.Id = ad.AttributeDefinitionNameId
                      INNER JOIN AttributeDefinitionName a ON a.Id = ast.Id
                      INNER JOIN DataType dt ON dt.Id = ad.DataTypeId
                      WHERE av.ConfigurationItemInOrganizationId IN (SELECT Id FROM OPENJSON(@p0) WITH (Id UNIQUEIDENTIFIER '$'))
                        AND a.Value IN (SELECT value FROM OPENJSON(@p1))",
                    JsonConvert.SerializeObject(questionCiIds),
                    JsonConvert.SerializeObject(attrDefNames))
                .ToListAsync();

            // Keyed by ConfigurationItemInOrganizationId, which is later matched against each
            // row's Id. GroupBy gives distinct keys, so ToDictionary cannot meet a duplicate key
            // here. If questionCiIds is empty, the OPENJSON filter matches nothing, no group is
            // built, and questionCiIds.First() below is never reached.
            var attrsByCi = attrsByCiRows
                .GroupBy(r => r.ConfigurationItemInOrganizationId)
                .ToDictionary(g => g.Key, g =>
                {
                    // Keeps one row per distinct EntityReferencePath, with null folded into empty.
                    // Two definitions sharing a path therefore leave only one of them in the
                    // result. OrderByDescending on the 0/1 key puts non-"SLA" rows first, and ties
                    // go to the greater path.
                    var effective = g
                        .GroupBy(r => r.EntityReferencePath ?? string.Empty)
                        .Select(grp => grp.OrderByDescending(r => r.DefinitionName == "SLA" ? 0 : 1).ThenByDescending(r => r.EntityReferencePath).First())
                        .ToList();
                    // Ordinal comparison makes keys case-sensitive, so "SLA" and "Sla" would be
                    // two separate entries.
                    var dict = new Dictionary<string, string?>(StringComparer.Ordinal);
                    // "SLA" rows are enumerated last, so for a duplicate definition name they
                    // overwrite earlier entries.
                    foreach (var (_, defName, dataType, textValue, numericValue, dateTimeValue, boolValue, _, refPath) in effective.OrderByDescending(r => r.DefinitionName == "SLA" ? 0 : 1))
                    {

                        // Maps the stored column for the data type to a string. Unknown types fall
                        // back to the reference path. Dates use the invariant-looking "yyyy-MM-dd
                        // HH:mm:ss" pattern, e.g. 2024-03-05 14:07:00.
                        dict[defName] = dataType switch
                        {
                            "Text" or "LongText" or "Code" or "Javascript" or "Css" or "Notes" => textValue,
                            "NumericValue" or "Calculation" => numericValue?.ToString(),
                            "DateTime" => dateTimeValue.HasValue ? dateTimeValue.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            "Boolean" => boolValue.HasValue ? (boolValue.Value ? "True" : "False") : null,
                            "Lookup" => g.Key == questionCiIds.First()
                                        ? minpapirCategoryName
                                        : refPath,
                            _ => refPath
                        };
                    }
                    // One name-to-string dictionary per configuration item, holding only the
                    // reduced rows.
                    return dict;
                });

            // The left join on Supervisor can repeat an issue, so only the first row per Id is
            // kept. Ids from the ticket and configuration item queries share this grouping.
            var getIssuesById = allRows
                .GroupBy(x => x.Id)
                .Select(x => x.First())
                .ToList();
            
            // One report item per distinct Id, covering tickets and configuration items alike.
            return getIssuesById.Select(row =>
            {
                // Indexing a lookup with an absent key yields an empty sequence, so the count is 0
                // rather than an exception.
                var ticketCount = countLookup[row.ReferenceId]
                   .Select(r => r.TicketCount)
                   .Sum();

                // Items without attribute rows get an empty dictionary, so every getValue below
                // returns null and falls to its default.
                var attrs = attrsByCi.TryGetValue(row.Id, out var a) ? a : new Dictionary<string, string?>();

                // Left as null when absent; the null becomes "" when the item is built.
                var irregularities            = getValue(attrs, "AnätsEj");
                // Defaults like this one turn an absent attribute into "" at once, while the
                // nullable ones are defaulted in the initializer.
                var systemName                = getValue(attrs, "SystemNavn") ?? "";
                // Taken from the "Produktion" attribute; the report field name and the attribute
                // name differ.
                var responsibleOrganization   = getValue(attrs, "Produktion") ?? "";
                // No query in this method supplies a value for this field, so it stays null.
                var affectedPersonCprCompany  = (string?)null;
                // Taken from the "Nukörs" attribute and defaulted to "" only when the item is
                // built.
                var removalDateTo             = getValue(attrs, "Nukörs");
                // Fixed at null; nothing in the queries above fills it.
                var pcklibName                = (string?)null;
                // The value left in the dictionary for "SLA" after the reduction above, or null.
                var slaName                   = getValue(attrs, "SLA");
                // Taken from the "Release" attribute, with "" when absent.
                var srvName                   = getValue(attrs, "Release") ?? "";
                // Taken from the "Anvendelse" attribute, with "" when absent.
                var useType                   = getValue(attrs, "Anvendelse") ?? "";
                // Always the empty string.
                var sproglen                  = "";
                // Taken from the "Ugedag" attribute, with "" when absent.
                var hwtype                    = getValue(attrs, "Ugedag") ?? "";
                // The PC fields are fixed at null, as nothing above reads them.
                var pcconfigurationid         = (string?)null;
                // Fixed at null.
                var pcdescription             = (string?)null;
                // Fixed at null.
                var pcowner                   = (string?)null;
                // Fixed at null.
                var createdBy                 = (string?)null;
                // DateTime.Now is local server time and is read separately for each row, so
                // CreatedOn and ModifiedOn can differ slightly across items.
                var createdOn                 = DateTime.Now;
                // Fixed at null.
                var modifiedBy                = (string?)null;
                // Read again per row, like createdOn.
                var modifiedOn                = DateTime.Now;
                // Fixed at null.
                var attachmentsHref           = (string?)null;
                // Always the empty string.
                var numberOfAttachments       = "";
                // Fixed at null.
                var ufl                       = (string?)null;
                // Always false for every item.
                var exit                      = false;
                // Fixed at null.
                var removalDateFrom           = (string?)null;
                // Fixed at null.
                var relevantFor               = (string?)null;
                // Also the key used for the ticket count lookup above.
                var enovaReferenceId          = row.ReferenceId;
                // Configuration item rows carry Number 0 from their query.
                var requestNumber             = row.Number;
                // Null when the row has no ENOVA advanced data, because the join is a left join.
                var kundenr                   = row.EnovaOrganizationId;
                // Always null for configuration item rows, which select NULL for this column.
                var customerid                = row.CoreCustomerId;
                // Removes double quotes and turns line breaks into spaces. For example, Line "A"
                // followed by CR LF and B becomes Line A, two spaces, B, because the LF and the CR
                // are each replaced with one space.
                var kundedata                 = (row.Title ?? "")
                                                    .Replace("\"", "")
                                                    .Replace("\n", " ")
                                                    .Replace("\r", " ")
                                                    .Replace("\n<br>", " ")
                                                    .Replace("\n<br/>", " ")
                                                    .Replace("\n<pt>", " ")
                                                    .Replace("\n</pt>", " ");

                // Nullable ids are turned into text with ?.ToString(), so they stay null when
                // absent; configuration item rows get Requestnumber "0".
                return new ELRENOEnovaReportItem
                {
                    Requestnumber                = requestNumber?.ToString(),
                    Kundenr                      = kundenr?.ToString(),
                    CustomerId                   = customerid?.ToString(),
                    Kundedata                    = kundedata,
                    Irregularities               = irregularities ?? "",
                    SystemName                   = systemName,
                    ResponsibleOrganization      = responsibleOrganization,
                    AffectedPersonCPRCompany     = affectedPersonCprCompany,
                    RemovalDateTo                = removalDateTo ?? "",
                    PCKLIBName                   = pcklibName,
                    SLAName                      = slaName ?? "",
                    SRVName                      = srvName,
                    UseType                      = useType,
                    SPROGLEN                     = sproglen,
                    HWType                       = hwtype,
                    PCConfigurationId            = pcconfigurationid,
                    PCDescription                = pcdescription,
                    PCOwner                      = pcowner,
                    CreatedBy                    = createdBy,
                    CreatedOn                    = createdOn,
                    ModifiedBy                   = modifiedBy,
                    ModifiedOn                   = modifiedOn,
                    AttachmentsHref              = attachmentsHref,
                    NumberOfAttachments          = numberOfAttachments,
                    UFL                          = ufl,
                    Exit                         = exit,
                    RemovalDateFrom              = removalDateFrom,
                    RelevantFor                  = relevantFor,
                    EnovaReferenceId             = enovaReferenceId,
                    CountOfTicketsInTheLastMonth = ticketCount
                };
            }).ToList();
        }

        // Builds the security incident report: one raw query selects the closed tickets, one
        // batched query loads their attribute values, and each ticket is turned into one item.
        // Unlike the monthly report, the close date must fall inside the window itself, with no
        // 30-day extension.
        public async Task<List<ELRENOSecurityIncidentItem>> GetELRENOSecurityIncidentReportData(
            DateTime dateFrom,
            DateTime dateTo,
            List<Guid> categoryIds,
            List<Guid> ouIds)
        {
            // Closed tickets in the single security-incident category whose close date lies inside
            // the window. Inner joins drop tickets missing a supervisor, originator, affected
            // organization, affected person or status.
            var rows = await _context.Database
                .SqlQuery<ELRENOSecurityIncidentRow>($"""
                    SELECT
                        i.Id           AS IssueId,
                        i.Number        AS Number,
                        i.CreatedDate    AS CreatedDate,
                        i.Title          AS Title,
                        i.EmailThreadId AS EmailThreadId,
                        i.OriginatorId    AS OriginatorId,
                        s.OrganizationUnitId AS OrganizationUnitId,
                        ou.OrganizationId    AS ResponsibleOrganizationId,
                        s.PersonId           AS PersonId,
                        s.StaffId            AS StaffId
                    FROM Issue i
                    JOIN Supervisor s       ON s.IssueId = i.Id
                    JOIN OrganizationUnit ou    ON s.OrganizationUnitId = ou.Id
                    JOIN CorePerson c       ON c.Id = i.OriginatorId
                    JOIN Category cat       ON cat.Id = i.CategoryId
                    JOIN CoreOrganization coa ON coa.Id = i.OrganizationAffectedId
                    JOIN CorePerson pa      ON pa.Id = i.PersonAffectedId
                    JOIN Status ss          ON ss.Id = i.StatusId
                    LEFT JOIN Person p      ON p.Id = s.PersonId
                    LEFT JOIN Person pt     ON pt.Id = s.StaffId
                    WHERE i.StateId = 'f08cdc45-2b97-4dcd-b1b2-b2fb6a3be1a5'
                      AND i.TrashedDate IS NULL
                      AND cat.SystemId IN (
                          '65df7245-965f-40cb-811b-149073316767'
                        )
                      AND i.StatusId != 'f62fea3c-6d89-4824-86eb-896efe1e41e5'
                      AND (i.ClosedDate >= {dateFrom} AND i.ClosedDate <= {dateTo})
                      AND ((i.CreatedDate >= {dateFrom} AND i.CreatedDate <= {dateTo})
                           OR ((c.SystemId = '2dfd8d0f-022a-cef7-4a95-59fb39d2d62e'
                                OR pa.SystemId = '2dfd8d0f-022a-cef7-4a95-59fb39d2d62e')
                               AND coa.SystemId = '19e318bb-1a7f-5d69-e954-47307e6d9150'))
                    """)
                .ToListAsync();

            // Fetches the two named attributes plus every Calculation, Notes or Javascript value
            // for the issues, with the id list passed as one OPENJSON parameter.
            var attrRows = await _context.Database
                .SqlQueryRaw<(Guid IssueId, string DefinitionName, string DataType, string? TextValue, decimal? NumericValue, DateTime? DateTimeValue, bool? BooleanValue, Guid? EntityReferenceValue, string? EntityReferencePath)>(
                    @"SELECT av.IssueId, a.Value AS DefinitionName, dt.SystemName AS DataType,
                             av.TextValue, av.NumericValue, av.DateTimeValue, av.BooleanValue, av.EntityReferenceValue, av.EntityReferencePath
                      FROM AttributeValue av
                      INNER JOIN AttributeDefinition ad ON ad.Id = av.AttributeDefinitionId
                      INNER JOIN DataItemTranslation dt_ ON dt_.Id = ad.NameId
                      INNER JOIN AttributeDefinitionName a ON a.Id = dt_.Id
                      INNER JOIN DataType dt ON dt.Id = ad.DataTypeId
                      WHERE av.IssueId IN (SELECT Id FROM OPENJSON(@p0) WITH (Id UNIQUEIDENTIFIER '$'))
                        AND (
                          a.Value IN ('BrugerdataTilknyttet', 'HarDerVæretMisbrugAfDataEllerApplikationer')
                          OR dt.SystemName IN ('Calculation', 'Notes', 'Javascript')
                        )",
                    JsonConvert.SerializeObject(rows.Select(r => r.IssueId).Distinct().ToList()))
                .ToListAsync();

            // Keyed by IssueId; distinct GroupBy keys keep ToDictionary free of duplicate keys.
            var attrsByIssueId = attrRows
                .GroupBy(r => r.IssueId)
                .ToDictionary(g => g.Key, g =>
                {
                    // Same reduction as in the monthly report: one row per reference path, and
                    // "SLA" rows written last.
                    var effective = g
                        .GroupBy(r => r.EntityReferencePath ?? string.Empty)
                        .Select(grp => grp.OrderByDescending(r => r.DefinitionName == "SLA" ? 0 : 1).ThenByDescending(r => r.EntityReferencePath).First())
                        .ToList();
                    // Values are object? rather than string, so numeric and calculation values
                    // stay as decimals here.
                    var dict = new Dictionary<string, object?>(StringComparer.Ordinal);
                    // As in the monthly report, "SLA" rows are written last and win for a repeated
                    // definition name.
                    foreach (var (_, defName, dataType, textValue, numericValue, dateTimeValue, boolValue, _, refPath) in effective.OrderByDescending(r => r.DefinitionName == "SLA" ? 0 : 1))
                    {
                        // Differs from the monthly switch: Css and Html count as text, numbers are
                        // kept as decimals, and there is no "Lookup" branch, so lookups fall
                        // through to the reference path.
                        dict[defName] = dataType switch
                        {
                            "Javascript" or "Notes" or "Css" or "Html" or "Text" or "LongText" or "Code" => textValue,
                            "NumericValue" or "Calculation" => numericValue,
                            "DateTime" => dateTimeValue.HasValue ? dateTimeValue.Value.ToString("yyyy-MM-dd HH:mm:ss") : null,
                            "Boolean" => boolValue.HasValue ? (boolValue.Value ? "True" : "False") : null,
                            _ => refPath
                        };
                    }
                    // One dictionary per issue that has attribute rows.
                    return dict;
                });

            // Issues with several Supervisor rows appear once, using the first row's supervisor
            // fields.
            var getIssuesById = rows
                .GroupBy(x => x.IssueId)
                .Select(x => x.First())
                .ToList();

            // One item per distinct issue; inside the lambda, getIssuesById names the single row,
            // not the list.
            return getIssuesById.Select(getIssuesById =>
            {
                // Issues without attribute rows get an empty dictionary, so every lookup below
                // ends in "" or null.
                var attrs = attrsByIssueId.TryGetValue(getIssuesById.IssueId, out var a) ? a : new Dictionary<string, object?>();

                // Used as-is, without the quote and line-break cleaning the monthly report
                // applies.
                var shortDescription      = getIssuesById.Title;
                // Null when the attribute is absent, because of the ?.ToString().
                var accountInformation    = GetAttributeValue(attrs, "BrugerdataTilknyttet")?.ToString();

                // Absent keys give "". A JsonObject with a "value" key yields that member, and
                // anything else yields its ToString.
                var getCalculationValue = (string key) =>
                {
                    // An absent key gives "", never null.
                    if (!attrs.TryGetValue(key, out var val)) return "";
                    // Only a JsonObject that has a "value" member is unwrapped; other values fall
                    // through to ToString.
                    if (val is JsonObject obj && obj.ContainsKey("value"))
                    {
                        // A null "value" member also gives "".
                        return obj["value"]?.ToString() ?? "";
                    }
                    // Decimals and strings stored by the switch above arrive here and are turned
                    // into text.
                    return val?.ToString() ?? "";
                };

                // One of the two names the attribute query asks for by name, so it is fetched
                // whatever its data type.
                var hasMisuseOfDataOrApplication = getCalculationValue("HarDerVæretMisbrugAfDataEllerApplikationer");
                // Only the exact strings "Ja" and "Nej" map to "True" and "False"; every other
                // value, including "", becomes "".
                var hasBeenAMisuse               = hasMisuseOfDataOrApplication == "Ja" ? "True" :
                                                   hasMisuseOfDataOrApplication == "Nej" ? "False" : "";

                // Not among the two names in the SQL filter, so it is present only when its data
                // type is Calculation, Notes or Javascript; otherwise it yields "".
                var whoInformed         = getCalculationValue("HvemHarInformeret");
                // Same mapping as above: "Ja" gives "True", "Nej" gives "False", anything else
                // gives "".
                var whoHasBeenInformed  = whoInformed == "Ja" ? "True" :
                                          whoInformed == "Nej" ? "False" : "";

                // MPCC_Responsible joins the two supervisor ids with no separator: with only
                // PersonId set it is that id's text, with both set it is the two Guid strings run
                // together, and with neither it is null. The fields starting with Vagten and
                // RelatedPCs are always null here.
                return new ELRENOSecurityIncidentItem
                {
                    MPCC_ID                            = getIssuesById.IssueId,
                    MPCC_CreatedOn                     = getIssuesById.CreatedDate,
                    MPCC_ECaseID                       = getIssuesById.EmailThreadId,
                    MPCC_Responsible                   = getIssuesById.PersonId.HasValue || getIssuesById.StaffId.HasValue
                                                           ? $"{getIssuesById.PersonId}{getIssuesById.StaffId}"
                                                           : (string?)null,
                    Vagten_ID                          = null,
                    Vagten_CreatedOn                   = null,
                    Vagten_OwnerName                   = null,
                    ShortDescription                    = shortDescription,
                    AccountInformation                 = accountInformation,
                    HasBeenAMisuse                     = hasBeenAMisuse,
                    WhoHasBeenInformed                 = whoHasBeenInformed,
                    RelatedAttachments                 = getCalculationValue("RelevantDokumenter"),
                    AdditionalRelevantInformation      = GetAttributeValue(attrs, "Notes")?.ToString(),
                    RelatedPCs                         = null,
                    LinkedItems                        = getCalculationValue("TabelliSikkerhedshændelse")
                };
            }).ToList();
        }
        }
    }
}
