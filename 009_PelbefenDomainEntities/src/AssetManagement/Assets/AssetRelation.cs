/*
 * Relates an asset to one of several optional targets: a parent asset, a document, an
 * organizational structure, a file attachment or an organization. An optional context describes
 * the relation. Every key is nullable, so this class itself requires none of them. The constructor
 * assigns a fresh Guid Id.
 */
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using System;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
    public class AssetRelation : BaseModel
    {
        public AssetRelation()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// ParentAssetId and AssetRelationContextId have no navigation in this class.
        /// </summary>
        public Guid? AssetId { get; set; }
        public Guid? ParentAssetId { get; set; }
        public Guid? DocumentId { get; set; }
        public Guid? OrganizationalStructureId { get; set; }
        public Guid? FileAttachmentId { get; set; }
        public Guid? OrganizationId { get; set; }
        public Guid? AssetRelationContextId { get; set; }

        // Navigation properties
        public virtual Asset Asset { get; set; }
        public virtual Document Document { get; set; }
        public virtual Organization Organization { get; set; }
        public virtual OrganizationalStructure OrganizationalStructure { get; set; }
        /// <summary>
        /// The navigation for FileAttachmentId is a FileResource.
        /// </summary>
        public virtual FileResource FileAttachment { get; set; }

        /// <summary>
        /// Nullable, so the creation time may be left unset.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
    }
}
