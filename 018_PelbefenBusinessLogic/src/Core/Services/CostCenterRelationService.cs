using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Services
{
    internal class CostCenterRelationService
    {
        private DAOContext context;
        public CostCenterRelationService(DAOContext context)
        {
            this.context = context;
        }
        /// <summary>
        /// An empty list removes every stored link for the cost center. A null list or null Data
        /// throws. An id listed twice that is not yet stored gets one new relation per occurrence.
        /// </summary>
        public async Task UpdateFileAttachments(Guid costCenterId, List<Guid> fileAttachmentsIds)
        {
            var existingFileAttachmentsResult = await this.context.CostCenterRelationRepository.GetCostCenterFileAttachmentRelations(costCenterId);
            List<CostCenterRelation> existingFileAttachments = existingFileAttachmentsResult.Data;

            // Determine which file attachments to add
            var fileAttachmentsToAdd = fileAttachmentsIds.Where(id => !existingFileAttachments.Any(d => d.FileAttachmentId == id)).ToList();

            // Determine which file attachments to remove
            var fileAttachmentsToRemove = existingFileAttachments.Where(d => !fileAttachmentsIds.Any(id => id == d.FileAttachmentId)).ToList();

            // Create new file attachment entries
            foreach (var fileAttachmentId in fileAttachmentsToAdd)
            {
                // CreatedDate uses local time via DateTime.Now. DralaDexId is copied from the
                // context, not from the stored links.
                var newFileAttachment = new CostCenterRelation
                {
                    Id = Guid.NewGuid(),
                    CostCenterId = costCenterId,
                    FileAttachmentId = fileAttachmentId,
                    DralaDexId = this.context.DralaDexId,
                    CreatedDate = DateTime.Now
                };
                // Each add is awaited in turn, and all adds run before any removal.
                await this.context.CostCenterRelationRepository.AddAsync(newFileAttachment);
            }

            // Remove existing file attachments that are not in the new list
            foreach (var fileAttachment in fileAttachmentsToRemove)
            {
                // Removal uses the relation's own Id, not the FileAttachmentId.
                await this.context.CostCenterRelationRepository.RemoveAsync(fileAttachment.Id);
            }
        }
    }
}
