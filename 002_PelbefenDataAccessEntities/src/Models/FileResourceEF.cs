/*
 * Describes a stored file as an Entity Framework entity: its name, raw bytes, content type and
 * length, and who created it and when, with navigation collections to the records that refer to
 * it. The constructor fills five of those collections with empty hash sets, so items can be added
 * to a new object straight away. The other collections stay null on an object made by this
 * constructor until they are set or loaded.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.DataAccess.Entities.Models.KnowledgeBase;
using Pelbefen.DataAccess.Entities.Models.UserSettings;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class FileResourceEF : HorizonEntityBase
    {
        public FileResourceEF()
        {
            this.AssetCIType = new System.Collections.Generic.HashSet<AssetCITypeEF>();
            this.Organization = new System.Collections.Generic.HashSet<OrganizationEF>();
            this.Person = new System.Collections.Generic.HashSet<PersonEF>();
            this.Asset = new System.Collections.Generic.HashSet<AssetEF>();
            this.UserIdentity = new System.Collections.Generic.HashSet<UserIdentityEF>();
        }
    
        public string Name { get; set; }
        /// <summary>
        /// Content holds the whole file as a single array. ContentLength is a separate int, so it
        /// equals Content.Length only when the code that saves the file sets both.
        /// </summary>
        public byte[] Content { get; set; }
        public string ContentType { get; set; }
        public int ContentLength { get; set; }
        public string JiraAttachmentId { get; set; }
        public Nullable<System.Guid> FileRepositoryId { get; set; }
        public string CreatedBy { get; set; }
        public Nullable<System.Guid> CreatedByUserId { get; set; }
        public UserIdentityEF CreatedByUser { get; set; }
        public System.DateTime CreatedDate { get; set; }
    
        public  System.Collections.Generic.ICollection<AssetCITypeEF> AssetCIType { get; set; }
        public virtual  System.Collections.Generic.ICollection<IssueCategoryEF> IssueCategory { get; set; }
        public  System.Collections.Generic.ICollection<OrganizationEF> Organization { get; set; }
        public  System.Collections.Generic.ICollection<PersonEF> Person { get; set; }
        public  System.Collections.Generic.ICollection<AssetEF> Asset { get; set; }
        /// <summary>
        /// Two relationships join this type to UserIdentityEF: CreatedByUser and this collection.
        /// The attribute tells Entity Framework that this collection pairs with
        /// UserIdentityEF.LogoFileResource, and nameof lets the compiler catch a rename of that
        /// property.
        /// </summary>
        [InverseProperty(nameof(UserIdentityEF.LogoFileResource))]
        public  System.Collections.Generic.ICollection<UserIdentityEF> UserIdentity { get; set; }
        public  System.Collections.Generic.ICollection<DocumentRelationEF> DocumentRelation { get; set; }
        public  System.Collections.Generic.ICollection<IssueRelationEF> IssueRelation { get; set; }
        public  System.Collections.Generic.ICollection<CostCenterRelationEF> CostCenterRelation { get; set; }
        public  System.Collections.Generic.ICollection<KnowledgeBasePostRelationEF> KnowledgeBasePostRelation { get; set; }
        public  System.Collections.Generic.ICollection<AssetRelationEF> AssetRelation { get; set; }
        public  FileRepositoryEF FileRepository { get; set; }
        public  System.Collections.Generic.ICollection<PersonRelationEF> PersonRelation { get; set; }

    }
}
