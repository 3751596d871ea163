/*
 * Issue type with a translated Name beside NameOld, Mask and ChangeMask strings, an Icon,
 * LastAutoNumber and LastAutoChangeNumber counters, an OrderIndex and ExternalKey, and its linked
 * statuses.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueTypeEF : HorizonEntityBase, ISystemObject
    {
        public string NameOld { get; set; }
        public Pelbefen.DataAccess.Entities.Models.Translations.TranslationEF Name { get; set; }
        public Guid? NameId { get; set; }

        public string Mask { get; set; }
        public string ChangeMask { get; set; }
        public string Icon { get; set; }

        public int LastAutoNumber { get; set; }
        public int LastAutoChangeNumber { get; set; }
        public Guid? SystemTypeCode { get; set; }
        public int OrderIndex { get; set; }
        public string ExternalKey { get; set; }
        public ICollection<IssueTypeStatusEF> IssueTypeStatus { get; set; }
        
        /// <summary>
        /// Computed, not stored: any SystemTypeCode value makes the type a system object, and null
        /// makes it an ordinary one.
        /// </summary>
        public bool IsSystemObject => SystemTypeCode is not null;
    }
}
