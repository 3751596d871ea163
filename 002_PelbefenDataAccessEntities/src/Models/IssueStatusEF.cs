/*
 * Status lookup with a translated Name beside NameOld, a Color, IsClosing and AvailableForComment
 * flags, an optional SystemStatusCode and OrderIndex, and external key and name strings.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueStatusEF : HorizonEntityBase
    {
        public IssueStatusEF()
        {
            // Only Issue is started as an empty set; Relations and IssueTypeStatus stay null until
            // assigned or loaded.
            Issue = new HashSet<IssueEF>();
        }
        public string NameOld { get; set; }
        public Pelbefen.DataAccess.Entities.Models.Translations.TranslationEF Name { get; set; }
        public Guid? NameId { get; set; }

        public string Color { get; set; }
        public bool IsClosing { get; set; }
        public bool AvailableForComment { get; set; }
        public Guid? SystemStatusCode { get; set; }
        public int? OrderIndex { get; set; }
        public string ExternalKey { get; set; }
        public string ExternalName { get; set; }
        /// <summary>
        /// Typed as IEnumerable rather than ICollection, so nothing can be added through this
        /// property; it can only be replaced or enumerated.
        /// </summary>
        public IEnumerable<IssueTypeStatusEF> IssueTypeStatus { get; set; }

        public ICollection<IssueEF> Issue { get; set; }
        public ICollection<IssueCategoryRelationEF> Relations { get; set; }
    }
}
