/*
 * Entity Framework entity for a worklog type within a tree of types. Its name and full path name
 * are translation references, and it has an optional order index.
 */
using Pelbefen.DataAccess.Entities.Models.Translations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class WorklogTypeEF : HorizonEntityBase
    {
        [ForeignKey(nameof(NameId))]
        public TranslationEF? Name { get; set; }

        public Guid? NameId { get; set; }

        [ForeignKey(nameof(FullPathNameId))]
        public TranslationEF? FullPathName { get; set; }

        public Guid? FullPathNameId { get; set; }

        public int? OrderIndex { get; set; }

        /// <summary>
        /// This is a self-reference: InverseParent lists the type's children, and a null ParentId
        /// marks a root. Both navigations are virtual, which lets lazy-loading proxies fill them.
        /// </summary>
        [ForeignKey(nameof(Parent))]
        public Guid? ParentId { get; set; }

        public virtual WorklogTypeEF Parent { get; set; }

        public virtual ICollection<WorklogTypeEF> InverseParent { get; set; }
    }
}
