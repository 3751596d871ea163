/*
 * Models an issue category inside a tree: ParentId and Parent point up, InverseParent lists the
 * children, and a null ParentId means the category has no parent. Next to the plain strings
 * NameOld and DescriptionOld it carries a translated Name, Description and FullPathName. It also
 * holds number masks with their last auto numbers, icon settings, an issue type, an announcement,
 * relations, per-user access rows and removal fields. The constructor creates only the child and
 * issue sets, so Relations and IssueCategoryUserAccess stay null on a new object until they are
 * set or loaded.
 */
using Microsoft.EntityFrameworkCore.Diagnostics;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
using Pelbefen.DataAccess.Entities.Models.Tags;
    
    public partial class IssueCategoryEF : HorizonEntityBase, ISoftDeleteable
    {
        public IssueCategoryEF()
        {
            this.InverseParent = new System.Collections.Generic.HashSet<IssueCategoryEF>();
            this.Issue = new System.Collections.Generic.HashSet<IssueEF>();
        }
        public Nullable<System.Guid> IconFileResourceId { get; set; }
        public Nullable<System.Guid> ParentId { get; set; }
        public string NameOld { get; set; }
        public TranslationEF Name { get; set; }
        public Nullable<System.Guid> NameId { get; set; }
        public string DescriptionOld { get; set; }
        public TranslationEF Description { get; set; }
        public Nullable<System.Guid> DescriptionId { get; set; }
        /// <summary>
        /// FullPathName has no matching Id property here, unlike Name and Description.
        /// </summary>
        public TranslationEF FullPathName { get; set; }
        public string Icon { get; set; }
        public Nullable<System.Guid> IssueTypeId { get; set; }
        public string IssueNumberMask { get; set; }
        public string IssueChangeNumberMask { get; set; }
        /// <summary>
        /// The last auto numbers are plain ints, so they can go no higher than int.MaxValue, which
        /// is 2,147,483,647.
        /// </summary>
        public int LastIssueNumberMaskAutoNumber { get; set; }
        public int LastIssueChangeNumberMaskAutoNumber { get; set; }
        public Nullable<int> OrderIndex { get; set; }
        public Nullable<System.Guid> SystemCategoryCode { get; set; }
        public string ExternalKey { get; set; }
        public virtual FileResourceEF IconFileResource { get; set; }

        // Navigation properties
        public virtual IssueCategoryEF Parent { get; set; }
        public virtual System.Collections.Generic.ICollection<IssueCategoryEF> InverseParent { get; set; }
        public virtual System.Collections.Generic.ICollection<IssueEF> Issue { get; set; }
        public System.Collections.Generic.ICollection<IssueCategoryRelationEF> Relations { get; set; }
        public string RedirectLinkURL { get; set; }
        public IssueTypeEF IssueType { get; set; }
        public AnnouncementEF Announcement { get; set; }
        public Nullable<System.Guid> AnnouncementId { get; set; }
        public System.Collections.Generic.ICollection<IssueCategoryUserAccessEF> IssueCategoryUserAccess { get; set; }
        /// <summary>
        /// The removal fields are all nullable, so a category can exist with no removal recorded.
        /// </summary>
        public DateTime? RemovedDate { get; set; }
        public Guid? RemovedById { get; set; }
        public PersonEF RemovedBy { get; set; }
    }
}
