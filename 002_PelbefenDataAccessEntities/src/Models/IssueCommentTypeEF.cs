/*
 * Defines a type of issue comment with a translated name and description, each optional through a
 * nullable Id, plus an optional system code.
 */
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCommentTypeEF : HorizonEntityBase
    {
        public TranslationEF Name { get; set; }
        public Nullable<System.Guid> NameId { get; set; }
        public TranslationEF Description { get; set; }
        public Nullable<System.Guid> DescriptionId { get; set; }
        public Nullable<System.Guid> SystemCode { get; set; }
    }
}
