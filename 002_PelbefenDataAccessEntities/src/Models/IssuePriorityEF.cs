/*
 * Priority lookup with a translated Name beside NameOld, optional Weight and Color, and
 * ExternalKey and ExternalName strings.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssuePriorityEF : HorizonEntityBase
    {
        public IssuePriorityEF()
        {
            // Only Issue is started as an empty set; Relations, the IssueCategoryRelationEF
            // collection, stays null until assigned or loaded.
            Issue = new HashSet<IssueEF>();
        }
        public string NameOld { get; set; }
        public Pelbefen.DataAccess.Entities.Models.Translations.TranslationEF Name { get; set; }
        public Guid? NameId { get; set; }

        public int? Weight { get; set; }
        public string Color { get; set; }
        public string ExternalKey { get; set; }
        public string ExternalName { get; set; }
        public ICollection<IssueEF> Issue { get; set; }
        public ICollection<IssueCategoryRelationEF> Relations { get; set; }
    }
}
