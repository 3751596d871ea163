using AutoMapper;
using AutoMapper.Internal;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LinqKit;
using Pelbefen.Web.DTO.HelpDesk.IssueHistory;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus;
using Pelbefen.Web.DTO.HelpDesk.IssueType;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {


        /// <summary>
        /// Loads the mailbox configuration name and incoming mail server for each row. The lookup
        /// runs when withMailboxConfiguration is true, even if the MailBoxConfigurationName column
        /// is hidden.
        /// </summary>
        public async Task EnrichInlineEntities(
            List<IssueGridInlineDto> entities,
            List<string> visibleColumns,
            bool withMailboxConfiguration)
        {
            var ids = new List<Guid>();

            // MailBoxConfiguration – same logic as ReporterLocationStructure
            if (withMailboxConfiguration || visibleColumns.Contains("MailBoxConfigurationName"))
            {
                ids.AddRange(entities
                    .Where(x => x.MailBoxConfigurationId.HasValue)
                    .Select(x => x.MailBoxConfigurationId.Value));
            }

            if (ids.Any())
            {
                var distinctmbcIds = ids.Distinct();

                var mbcs = await _context.MailBoxConfiguration
                    .Where(x => distinctmbcIds.Contains(x.Id))
                    .Select(x => new
                    {
                        x.Id,
                        x.Name,
                        x.IncomingMailServer
                    })
                    .ToListAsync();

                var mbcDict = mbcs.ToDictionary(x => x.Id, x => new
                {
                    x.Name,
                    x.IncomingMailServer,

                });

                entities.ForEach(e =>
                {
                    if (mbcDict.TryGetValue(e.MailBoxConfigurationId ?? Guid.Empty, out var vx))
                    {
                        e.MailBoxConfigurationName = vx.Name;
                        e.IncomingMailServerName = vx.IncomingMailServer;
                    }
                });
            }
        }

        public async Task EnrichInlineEntitiesWithOrganizations(
            List<IssueGridInlineDto> entities,
            List<string> visibleColumns)
        {
            var ids = new List<Guid>();

            // Organisation names are looked up only when the reporter organisation column is
            // visible; otherwise no query is made.
            if (visibleColumns.Contains(Pelbefen.Web.DTO.HelpDesk.Issue.IssueGridInlineDto.REPORTER_ORGANIZATION_NAME_ATTRIBUTE_NAME))
            {
                ids.AddRange(entities
                    .Where(x => x.ReporterOrganizationId.HasValue)
                    .Select(x => x.ReporterOrganizationId.Value));
            }

            if (ids.Any())
            {
                var distinctorganizationsIds = ids.Distinct();

                var organizations = await _context.Organization
                    .Where(x => distinctorganizationsIds.Contains(x.Id))
                    .Select(x => new
                    {
                        x.Id,
                        x.Name
                    })
                    .ToListAsync();

                var userGropsDict = organizations.ToDictionary(x => x.Id, x => x.Name);

                entities.ForEach(e =>
                {
                    // HasValue is checked first, so rows without an organisation never touch the
                    // dictionary.
                    if (e.ReporterOrganizationId.HasValue && userGropsDict.TryGetValue(e.ReporterOrganizationId.Value, out var value2))
                    {
                        e.ReporterOrganizationName = value2;
                    }

                });
        }
        }
        /// <summary>
        /// Filtering issues by two LocationStructure columns can cause many self joins on this table if done in one fetch.
        /// This is why we are doing another fetch and creating additional lookup dictionaries that are afterwards set as respective entity's attributes.
        /// 
        /// The idea is to enrich entities by LocationStructureName ReporterLocationStructureFullName ReporterLocationStructureTerritorialCode(if they are visible) based on ReporterLocationStructureId
        /// </summary>
        /// <param name="entities"></param>
        /// <param name="visibleColumns"></param>
        /// <returns></returns>
        public override async Task EnrichInlineEntities(List<IssueGridInlineDto> entities, List<string> visibleColumns)
        {
            var ids = new List<Guid>();
            if (visibleColumns.Contains(IssueGridInlineDto.REPORTER_LOCATION_STRUCTURE_NAME_ATTRIBUTE_NAME)
                || visibleColumns.Contains(IssueGridInlineDto.REPORTER_LOCATION_STRUCTURE_FULL_NAME_ATTRIBUTE_NAME)
                || visibleColumns.Contains(IssueGridInlineDto.PERORTER_LOCATION_STRUCTURE_TERRITORIAL_CODE))
            {
                // Reporter ids are collected if any one of the three reporter columns is visible.
                // All three reporter fields are filled either way.
                ids.AddRange(entities.Where(x => x.ReporterLocationStructureId.HasValue).Select(x => x.ReporterLocationStructureId.Value));
            }

            // Reporter and service-recipient ids share one list, so both sides are resolved in a
            // single query and a location used by both is fetched once.
            if (visibleColumns.Contains("ServiceRecipientLocationStructureName")
                || visibleColumns.Contains("ServiceRecipientLocationStructureFullName"))
            {
                ids.AddRange(entities.Where(x => x.ServiceRecipientLocationStructureId.HasValue).Select(x => x.ServiceRecipientLocationStructureId.Value));

            }

            // With no qualifying ids, either because no related column is visible or because every
            // id is null, no query is sent and the rows stay unchanged.
            if (ids.Any())
            {
                // Removes duplicate ids so the IN list repeats nothing; many rows often share the
                // same location. For example, ids {A, A, B} become {A, B}.
                var distinctLocStrIds = ids.Distinct();

                // The id filter becomes an SQL IN list, so every distinct id is sent as a
                // parameter or literal. Only the three display fields are projected, so full
                // LocationStructure rows are not loaded.
                var locStrs = await _context.LocationStructure.Where(x => distinctLocStrIds.Contains(x.Id)).Select(x => new { x.Id, x.Name, x.FullPathName, x.TerritorialCode }).ToListAsync();
                // ToDictionary would throw on a duplicate key. This cannot happen here because the
                // query filters on Id, which is unique per row.
                var locStrDict = locStrs.ToDictionary(x => x.Id, x => new
                {
                    x.Name,
                    x.FullPathName,
                    x.TerritorialCode

                });
                entities.ForEach(e =>
                {
                    // A missing id is replaced by Guid.Empty only to fit TryGetValue. Rows with no
                    // match are left unchanged.
                    if (locStrDict.TryGetValue(e.ReporterLocationStructureId ?? Guid.Empty, out var vx))
                    {
                        e.ReporterLocationStructureName = vx.Name;
                        e.ReporterLocationStructureFullName = vx.FullPathName;
                        e.ReporterLocationStructureTerritorialCode = vx.TerritorialCode;
                    }

                    // The territorial code is not copied for the service recipient, and none of
                    // its columns checks for it.
                    if (locStrDict.TryGetValue(e.ServiceRecipientLocationStructureId ?? Guid.Empty, out var vx2))
                    {
                        e.ServiceRecipientLocationStructureName = vx2.Name;
                        e.ServiceRecipientLocationStructureFullName = vx2.FullPathName;

                    }
                });
            }
        }
            }
        }
