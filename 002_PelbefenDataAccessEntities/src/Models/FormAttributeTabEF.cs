/*
 * Defines a tab on a required form, with an optional translated label and an order index that may
 * be null.
 */
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class FormAttributeTabEF : HorizonEntityBase
    {
        public System.Guid FormId { get; set; }
        public Nullable<System.Guid> LabelId { get; set; }
        public Nullable<int> OrderIndex { get; set; }

        public virtual FormDefinitionEF Form { get; set; }
        public TranslationEF Label { get; set; }


    }
}
