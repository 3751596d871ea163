/*
 * Lookup for issue urgency, shaped like impact: a translated Name beside NameOld, optional Weight
 * and Color, and issues that use it.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueUrgencyEF : HorizonEntityBase
    {
        public IssueUrgencyEF()
        {
            // Starting Issue as an empty HashSet lets callers add issues to a new urgency without
            // a null check.
            Issue = new HashSet<IssueEF>();
        }
        public string NameOld { get; set; }
        public Pelbefen.DataAccess.Entities.Models.Translations.TranslationEF Name { get; set; }
        public Guid? NameId { get; set; }

        public int? Weight { get; set; }
        public string Color { get; set; }
        public virtual ICollection<IssueEF> Issue { get; set; }
    }
}
