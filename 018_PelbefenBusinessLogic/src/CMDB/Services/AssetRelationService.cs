/*
 * Reconciles an asset's links to organizational structures, file attachments and guarantor
 * organizations with a requested list of ids, using the repositories of a shared DAOContext. Each
 * Update method reads the asset's existing relations and adds a relation for each requested id
 * that is not yet linked. It then removes each existing relation whose id was not requested, and
 * returns one AttributeChange per add or removal. AddAttribute and RemoveAttribute build those
 * records, both through ChangeAttribute with no previous value. In every method, additions are
 * processed before removals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
using AssetRelation = Pelbefen.Domain.Entities.AssetManagement.Assets.AssetRelation;
using OrganizationalStructure = Pelbefen.Domain.Entities.Organizations.OrganizationalStructure;
    public class AssetRelationService
    {
        /// <summary>
        /// Supplies every repository used below and the DralaDexId stamped on each new relation.
        /// </summary>
        private DAOContext context;
        public AssetRelationService(DAOContext context)
        {
            this.context = context;
        }
        /// <summary>
        /// Works as a set difference. With existing links {A, B} and requested {B, C}, a relation
        /// for C is added and A's relation is removed, giving two changes, and B is left alone. A
        /// requested id that is not yet linked and appears twice in the list is added once per
        /// occurrence.
        /// </summary>
        public async Task<List<AttributeChange>> UpdateOrganizationalStructures(Guid assetId, List<Guid> organizationalStructureIds)
        {
            var changes = new List<AttributeChange>();
            // list of existing

            var existingOrganizationalStructuresRes = await this.context.AssetRelationRepository.GetAssetOrganizationalStructureRelations(assetId);
            // Each existing relation must carry a non-null OrganizationalStructureId, because the
            // id list built below reads .Value, which throws on null.
            List<AssetRelation> existingOrganizationalStructures = existingOrganizationalStructuresRes.Data;
            // compare

            var organizationalStructuresToAdd = organizationalStructureIds.Where(id => !existingOrganizationalStructures.Any(d => d.OrganizationalStructureId == id))
                .ToList();
            var organizationalStructuresToRemove = existingOrganizationalStructures.Where(d => !organizationalStructureIds.Any(id => id == d.OrganizationalStructureId))
                .ToList();
            var relevantOrganizationalStructureIds = existingOrganizationalStructures.Select(d => d.OrganizationalStructureId.Value).Concat(organizationalStructuresToAdd).Concat(organizationalStructuresToRemove.Select(d => d.OrganizationalStructureId.Value))
                .ToList();
            // One batched fetch covers the structures named in the add and remove sets, so the
            // loops resolve display names without further queries. First in the loops throws if a
            // structure is not returned.
            List<OrganizationalStructure> allOrganizatinalStructures = (await this.context.OrganizationalStructuresRepository.GetAsync(relevantOrganizationalStructureIds, new DataQuery())).Data;


            foreach (var osId in organizationalStructuresToAdd)
            {
                // Unlike the other two methods, this one assigns the relation Id itself and stamps
                // local time rather than UTC.
                AssetRelation ar = new AssetRelation
                {
                    Id = Guid.NewGuid(),
                    AssetId = assetId,
                    OrganizationalStructureId = osId,
                    DralaDexId = context.DralaDexId,
                    CreatedDate = DateTime.Now
                };
                // The relation is added before its name is looked up, so a missing structure stops
                // the loop after the add call has been made.
                await this.context.AssetRelationRepository.AddAsync(ar);
                var os = allOrganizatinalStructures.First(d => d.Id == osId);
                changes.Add(
                        this.AddAttribute(
                            osId,
                            os.Name,
                            SystemAttributeCode.AssetOrganizationalStructure
                        )
                    );
            }
            foreach (var osR in organizationalStructuresToRemove)
            {
                // Removal is keyed by the relation row's own Id, and that same Id is what the
                // change records as its value.
                await this.context.AssetRelationRepository.RemoveAsync(osR.Id);
                var os = allOrganizatinalStructures.First(d => d.Id == osR.OrganizationalStructureId);
                changes.Add(
                        this.RemoveAttribute(
                            osR.Id,
                            os.Name,
                            SystemAttributeCode.AssetOrganizationalStructure
                        )
                    );
            }
            return changes;
        }

		/// <summary>
		/// Applies the same add/remove reconciliation to FileAttachmentId links, taking display
		/// names from the file resource repository.
		/// </summary>
		public async Task<List<AttributeChange>> UpdateFileAttachments(Guid assetId, List<Guid> fileAttachmentIds)
		{
			var changes = new List<AttributeChange>();

			// Get existing file attachments for the asset
			var existingFileAttachmentsRes = await this.context.AssetRelationRepository.GetAssetFileAttachmentRelationList(assetId);
			var existingFileAttachments = existingFileAttachmentsRes.Data.ToList();

			// Determine which ones to add and which to remove
			var fileAttachmentsToAdd = fileAttachmentIds
				.Where(id => !existingFileAttachments.Any(d => d.FileAttachmentId == id))
				.ToList();

			var fileAttachmentsToRemove = existingFileAttachments
				.Where(d => !fileAttachmentIds.Any(id => id == d.FileAttachmentId))
				.ToList();

			// Fetch relevant file attachment details for name resolution
			var relevantFileResourceIds = existingFileAttachments.Select(d => d.FileAttachmentId.Value)
				.Concat(fileAttachmentsToAdd)
				.Concat(fileAttachmentsToRemove.Select(d => d.FileAttachmentId.Value))
				.ToList();

			// The id list above reads FileAttachmentId.Value, so every existing relation must
			// carry a file id. Names for all added and removed files come from this single fetch.
			var allFileAttachments = await this.context.FileResourceRepository.GetAllAsync(relevantFileResourceIds);

			foreach (var fileAttachmentId in fileAttachmentsToAdd)
			{
				// No Id is assigned here, unlike the organizational-structure relations, and
				// CreatedDate is in UTC.
				var ar = new AssetRelation
				{
					AssetId = assetId,
					FileAttachmentId = fileAttachmentId,
					DralaDexId = context.DralaDexId,
					CreatedDate = DateTime.UtcNow
				};
				await this.context.AssetRelationRepository.AddAsync(ar);

				var fileAttachment = allFileAttachments.First(d => d.Id == fileAttachmentId);
				changes.Add(
					AddAttribute(
						fileAttachmentId,
						fileAttachment.Name,
						SystemAttributeCode.AssetAttachments
					)
				);
			}

			foreach (var fileAttachment in fileAttachmentsToRemove)
			{
				await this.context.AssetRelationRepository.RemoveAsync(fileAttachment.Id);
				var fileInfo = allFileAttachments.First(d => d.Id == fileAttachment.FileAttachmentId);
				changes.Add(
					RemoveAttribute(
						fileAttachment.Id,
						fileInfo.Name,
						SystemAttributeCode.AssetAttachments
					)
				);
			}

			return changes;
		}

		/// <summary>
		/// Guarantors are organizations linked through OrganizationId and tagged with the Guarantor
		/// relation context. Their names are fetched one organization at a time inside the loops
		/// rather than in a batch.
		/// </summary>
		public async Task<List<AttributeChange>> UpdateGuarantors(Guid assetId, List<Guid> guarantorsIds)
		{
			var changes = new List<AttributeChange>();

			// Get existing guarantors for the asset
			var existingGuarantorsRes = await this.context.AssetRelationRepository.GetAssetGuarantorRelationList(assetId);
			var existingGuarantors = existingGuarantorsRes.Data.ToList();

			// Determine which ones to add and which to remove
			var guarantorsToAdd = guarantorsIds
				.Where(id => !existingGuarantors.Any(d => d.OrganizationId == id))
				.ToList();

			var guarantorsToRemove = existingGuarantors
				.Where(d => !guarantorsIds.Any(id => id == d.OrganizationId))
				.ToList();

			// This lookup runs even when there is nothing to add. relationContext is read only
			// inside the add loop, so a missing Guarantor context (FirstOrDefault giving null)
			// fails only when ids are added.
			var relationContextRes = await this.context.AssetRelationContext.GetBySystemCodeAsync(Shared.OrganizationRelationContextCode.Guarantor);
			var relationContext = relationContextRes.Data.FirstOrDefault();

			foreach (var guarantorId in guarantorsToAdd)
			{
				var ar = new AssetRelation
				{
					AssetId = assetId,
					OrganizationId = guarantorId,
					AssetRelationContextId = relationContext.Id,
					DralaDexId = context.DralaDexId,
					CreatedDate = DateTime.UtcNow
				};
				await this.context.AssetRelationRepository.AddAsync(ar);

				// Get guarantor name
				var guarantorName = await this.context.OrganizationsRepository.GetOrganizationName(guarantorId);

				changes.Add(
					AddAttribute(
						guarantorId,
						guarantorName,
						SystemAttributeCode.AssetGuarantors
					)
				);
			}

			foreach (var guarantor in guarantorsToRemove)
			{
				await this.context.AssetRelationRepository.RemoveAsync(guarantor.Id);
				// Get guarantor name for tracking
				var guarantorName = await this.context.OrganizationsRepository.GetOrganizationName(guarantor.OrganizationId.GetValueOrDefault());
				// OrganizationId is passed through unchanged, so a relation without an
				// organization yields a null change from RemoveAttribute, and that null is still
				// added to the list.
				changes.Add(
					RemoveAttribute(
						guarantor.OrganizationId,
						guarantorName,
						SystemAttributeCode.AssetGuarantors
					)
				);
			}

			return changes;
		}

		/// <summary>
		/// Builds a Delete change with no previous value. It returns null when valId is null,
		/// because ChangeAttribute then sees two nulls and no difference.
		/// </summary>
		AttributeChange RemoveAttribute(Guid? valId, string newValueStr, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
                {
                        Guid? oldValId = null;
                        return this.ChangeAttribute(ref oldValId, valId, newValueStr, Shared.AttributeChangeType.Delete, systemAttributeCode, attributeDefinitionId);
                }
                /// <summary>
                /// The Create counterpart of RemoveAttribute, with the same rule that a null valId
                /// gives null.
                /// </summary>
                AttributeChange AddAttribute(Guid? valId, string newValueStr, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
                {
                        Guid? oldValId = null;
                        return this.ChangeAttribute(ref oldValId, valId, newValueStr, Shared.AttributeChangeType.Create, systemAttributeCode, attributeDefinitionId);
                }

                /// <summary>
                /// Returns a change only when the old and new ids differ: one null and the other
                /// set, or both set and unequal. Two nulls or equal ids give null. For example, old
                /// null and new X yields a change with PreviousValueId null and ValueId X.
                /// </summary>
                AttributeChange ChangeAttribute(ref Guid? oldValueId, Guid? newValueId, string newValueStr, Pelbefen.Shared.AttributeChangeType changeType, Guid? systemAttributeCode = null, Guid? attributeDefinitionId = null)
                {
                        // The third test is true only when both ids have values and differ. When
                        // oldValueId is null, ?. yields null, and null == false is false.
                        if ((!oldValueId.HasValue && newValueId.HasValue) ||
                                (oldValueId.HasValue && !newValueId.HasValue) ||
                                oldValueId ?.Equals(newValueId) == false)
                        {
                                AttributeChange attrChange = new AttributeChange();
                                attrChange.SystemAttributeCode = systemAttributeCode;
                                attrChange.AttributeDefinitionId = attributeDefinitionId;
                                attrChange.PreviousValueId = oldValueId;
                                attrChange.ValueId = newValueId;
                                attrChange.ValueText = newValueStr;
                                attrChange.ChangeType = changeType;
                                // Writing back through ref moves the caller's old value forward,
                                // so a later call with the same id produces no change.
                                // AddAttribute and RemoveAttribute discard their local copy.
                                oldValueId = newValueId;
                                return attrChange;
                        }
                        return null;
                }

    }
}
