/*
 * Lists an action type by code with a short name, a translated name, a module, an optional
 * business object, a decimal order index and a hidden flag.
 */
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared.Common;
using System;
using System.ComponentModel.DataAnnotations;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class RuleActionTypeEF : HorizonEntityBase
    {
        public int ActionCode { get; set; }

        /// <summary>
        /// Caps ActionName at 255 characters for validation and column size.
        /// </summary>
        [MaxLength(255)]
        public string? ActionName { get; set; }

        public virtual TranslationEF? Name { get; set; }
        public Guid? NameId { get; set; }
        public decimal OrderIndex { get; set; }
        public MHModule Module { get; set; }
        public int? BusinessObject { get; set; }
        public bool Hidden { get; set; }
    }
}
