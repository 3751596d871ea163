/*
 * Catalogues a report type by integer report type, module and business object codes, with a
 * translated name, a hidden flag, an optional system code and an order index.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ReportDefinitionTypeEF : HorizonEntityBase
    {
        public int ReportType { get; set; }
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public virtual Translations.TranslationEF? Name { get; set; }
        public Guid? NameId { get; set; }
        public bool Hidden { get; set; }
        public Guid? SystemCode { get; set; }
        public int OrderIndex { get; set; }
    }
}
