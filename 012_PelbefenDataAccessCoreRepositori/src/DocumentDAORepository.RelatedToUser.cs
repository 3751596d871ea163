/*
 * Builds the list of documents linked to one person for the documents screen, from two separate
 * database queries. Regular documents that have a relation row for the person are projected into
 * mini-block DTOs, with their attachments. Warehouse documents whose recipient is the person are
 * then appended as minimal entries. Removed records are excluded from both queries.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.FileResource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {
        /// <summary>
        /// Gets list of documents with personal relation for documents screen
        /// </summary>
        /// <param name="id">Current user id</param>
        /// <returns>Document list</returns>
        public async Task<List<DocumentMiniBlockDto>> GetDocumentsByRelatedToUser(Guid id)
        {
            // Any() keeps each document once, even if several relation rows name the person.
            // Missing organizations become empty strings. Attachments come from every relation row
            // of the document that has a file attachment, not only the person's rows.
            var result = await _context.Document
               .Where(x =>
               (!x.RemovedDate.HasValue
               && x.DocumentRelationDocument.Any(y => y.PersonId == (Guid?)id)))
               .Select(x => new DocumentMiniBlockDto()
               {
                   Id = (Guid?)x.Id,
                   DocumentKind = DocumentKind.Document,
                   Name = x.Name,
                   Number = x.Number,
                   DateOfWriting = x.DateOfWriting,
                   ReceivedDate = x.ReceivedDate,
                   PostedDate = x.PostedDate,
                   SenderOrganizationName = (x.SenderOrganizationId.HasValue ? x.SenderOrganization.Name : ""),
                   RecipientOrganizationName = (x.RecipientOrganizationId.HasValue ? x.RecipientOrganization.Name : ""),
                   ValidTo = x.ValidTo,
                   ValidTo2 = x.ValidTo2,
                   ValidTo3 = x.ValidTo3,
                   ValidTo4 = x.ValidTo4,
                   InValid=x.InValid,
                   Attachments = x.DocumentRelationDocument.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResourceDto()
                  {
                      Id = x.FileAttachment.Id,
                      Name=x.FileAttachment.Name,
                      ContentType = x.FileAttachment.ContentType,
                      ContentLength = x.FileAttachment.ContentLength
                  }).ToList()
               }).ToListAsync();

            // Only Id and Number are read, because the warehouse entries carry nothing else.
            var warehouseDocuments = await _context.WarehouseDocument
                .Where(x => !x.RemovedDate.HasValue && x.RecipientId.HasValue 
                && x.RecipientId == id)
                .Select(x => new { x.Id, x.Number })
                .ToListAsync();

            foreach (var warehouseDocument in warehouseDocuments)
            {
                // Other DTO fields stay at their defaults, so name, dates and attachments are
                // empty for these entries.
                result.Add(new DocumentMiniBlockDto
                {
                    Id = warehouseDocument.Id,
                    Number = warehouseDocument.Number,
                    DocumentKind = DocumentKind.WarehouseDocument
                });
            }

            // The list is not sorted: regular documents come first, then warehouse documents. For
            // example, 3 matches and 2 matches give 5 items, with the warehouse ones last.
            return result;
        }
    }
}
