/*
 * Builds two document summaries. The first lists each active document with its active protocol
 * meetings. The second gives protocol rows whose single item is enriched with statements, actions
 * and decisions read from a stored procedure. In both, EF loads the data first and the shaping
 * into DTOs happens in memory afterwards. The protocol method reads procedure rows for the default
 * language and groups them by document to match them to the loaded documents.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Core.Documents;
using System;
using Pelbefen.Shared;
using System.Data;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System.Data.Common;
using System.Web;
using Pelbefen.DataAccess.Core.Extensions;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Kendo.Mvc;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {
        public async Task<List<DocumentMiniBlockDto>> GetMiniBlockData()
        {
            // The Select into an anonymous shape decides what is read. EF ignores Include calls
            // when the query projects to non-entity types, so only the listed document and meeting
            // columns are loaded.
            var data = await GetEntityRepository()
                .Include(x => x.Protocol)
                .ThenInclude(x => x.Meetings)
                .Where(x => x.IsActive == true)
                .Select(doc => new
                {
                    doc.Id,
                    doc.Number,
                    doc.Name,
                    Meetings = doc.Protocol.Meetings
                        .Where(m => m.IsActive == true)
                        .Select(meeting => new
                        {
                            meeting.Id,
                            meeting.StartDate,
                            meeting.EndDate,
                            meeting.Location,
                            meeting.ExternalMeetingId,
                            meeting.ExternalMeetingStartSetting,
                            meeting.ExternalMeetingPassword
                        })
                        .ToList()
                })
                .ToListAsync();

            // This second pass runs in memory. ProtocolId is the id of the first meeting in the
            // unsorted list, or the default value when the document has no active meetings.
            // Meetings is ordered by StartDate.
            var mapped = data.Select(doc => new DocumentMiniBlockDto
            {
                Id = doc.Id,
                Number = doc.Number,
                Name = doc.Name,
                ProtocolId = doc.Meetings.Select(m => m.Id).FirstOrDefault(),
                Meetings = doc.Meetings
                    .OrderBy(m => m.StartDate)
                    .Select(m => new MeetingMiniBlockDto
                    {
                        Id = m.Id,
                        StartDate = m.StartDate,
                        EndDate = m.EndDate,
                        Location = m.Location,
                        ExternalMeetingId = m.ExternalMeetingId,
                        ExternalMeetingStartSetting = m.ExternalMeetingStartSetting,
                        ExternalMeetingPassword = m.ExternalMeetingPassword
                    })
                    .ToList()
            }).ToList();

            return mapped;
        }

        public async Task<List<DocumentProtocolDto>> UpdateDocumentItemsForProtocol([AllowNull] List<Guid> documentIds)
        {

            // A null documentIds list removes the id filter; otherwise only the listed documents
            // are loaded. Take(1) keeps at most the first protocol item per document, so each DTO
            // has zero or one item.
            var data = await this.GetData<DocumentProtocolDto>(filters: documentIds != null ?
                doc => documentIds.Contains(doc.Id) : null,
                queryModifier: doc => doc.Include(y => y.Protocol).ThenInclude(y => y.Items),
                selector: doc => new DocumentProtocolDto
                {
                    Id = doc.Id,
                    Number = doc.Number,
                    Name = doc.Name,
                    Items = doc.GetProtocolItems().Take(1)
                        .Select(i => new ProtocolItemDto
                        {
                            Id = i.Id,
                            Number = i.Number,
                            OwnerFullName = i.OwnerFullName,
                            Text = i.Text,
                        })
                        .ToList()
                });

            // The procedure is given only the language code, so its rows are not limited to
            // documentIds. The loop below matches them to the loaded documents.
            var allDocumentItems = await this.ExecuteSP<SqlParameter[]>("_P.GetProtocolTableItems",
                new
                {
                    languageCode = Language.DefaultLanguage.Code,
                });

            // The grouping is a plain sequence, not a dictionary, so each lookup below scans the
            // groups again.
            var allDocumentItemsGrouped = allDocumentItems.GroupBy(y => y.DocumentEF.Id);
            foreach (var d in data)
            {
                // A document with no procedure rows keeps its items unchanged, without Statements
                // being set.
                if (!allDocumentItemsGrouped.Any(y => y.Key == d.Id)) continue;

                // The document's item, if any, receives every row of that document whose
                // CommentType is Statement, Action or Decision. Each row is converted with AsDto
                // and tagged with the item's id; other comment types are dropped.
                foreach (var item in d.Items)
                    item.Statements = allDocumentItemsGrouped
                    .Where(y => y.Key == d.Id).SelectMany(y => y).ToList()
                    .Where(y => y.CommentType == PropertyChangeType.Statement
                    || y.CommentType == PropertyChangeType.Action
                    || y.CommentType == PropertyChangeType.Decision
                    ).Select(y => y.AsDto(protocolItemId: item.Id)).ToList();
            }
            return data;
        }
    }
}
