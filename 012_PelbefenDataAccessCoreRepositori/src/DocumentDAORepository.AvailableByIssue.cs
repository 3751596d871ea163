/*
 * Builds one list of brief entries for the records linked to a given issue, drawing on two
 * sources. Live documents are projected first, with organization names and file attachments.
 * Warehouse documents are then fetched with only Id and Number and appended. Both queries skip
 * records whose RemovedDate is set. They run one after the other on the same _context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Transactions;
using Microsoft.EntityFrameworkCore;
using LinqKit;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Core.Document;
using AutoMapper;


namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {

        #region GetAllAvailableDocuments
        public async Task<List<DocumentMiniBlockDto>> CRUGetAllAvailableDocumentsByIssueId(Guid id)
        {
            // The projection runs in the database. A missing sender or recipient organization
            // becomes an empty string rather than null. Attachments come only from document
            // relations that have a FileAttachmentId.
            var docList = await _context.Document
                                        .Where(x => !x.RemovedDate.HasValue && x.IssueRelation.Any(y => y.IssueId == id))
                                        .Select(x => new DocumentMiniBlockDto()
                                        {
                                            Id = x.Id,
                                            DocumentKind = DocumentKind.Document,
                                            Name = x.Name,
                                            Number = x.Number,
                                            DateOfWriting = x.DateOfWriting,
                                            ReceivedDate = x.ReceivedDate,
                                            PostedDate = x.PostedDate,
                                            SenderOrganizationName = x.SenderOrganizationId.HasValue ? x.SenderOrganization.Name : "",
                                            RecipientOrganizationName = x.RecipientOrganizationId.HasValue ? x.RecipientOrganization.Name : "",
                                            Attachments = (x.DocumentRelationDocument.Where(x => x.FileAttachmentId.HasValue).Select(x => new Pelbefen.Web.DTO.Core.FileResource.FileResourceDto() { Id = x.FileAttachment.Id, Name = x.FileAttachment.Name, ContentType = x.FileAttachment.ContentType, ContentLength = x.FileAttachment.ContentLength }).ToList()),
                                        }).ToListAsync();

            // Only Id and Number are selected, so every other field on these entries stays at its
            // default value.
            var docListWarehouse = await _context.WarehouseDocument
                                .Where(x => !x.RemovedDate.HasValue && x.IssueRelation.Any(y => y.IssueId == id))
                                .Select(x => new { x.Id, x.Number })
                                .ToListAsync();

            // Warehouse entries are added after all live documents. No sorting is applied, so
            // order within each group is whatever the database returns.
            foreach (var o in docListWarehouse)
            {
                // DocumentKind.WarehouseDocument lets callers tell these entries apart from live documents
                // that could share an Id or Number.
                docList.Add(new DocumentMiniBlockDto()
                {
                    Id = o.Id,
                    Number = o.Number,
                    DocumentKind = DocumentKind.WarehouseDocument
                });
            }

            // An issue with no linked records yields an empty list. Entries from the two sources
            // are not merged or deduplicated.
            return docList;
        }
        #endregion

    }
}
