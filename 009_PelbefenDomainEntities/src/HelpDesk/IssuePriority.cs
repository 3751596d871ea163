/*
 * Issue priority with a translated name, an optional weight and colour, and external integration
 * keys.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssuePriority : BaseModel, INameable, ICloneable
    {
        public string NameOld { get; set; }
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }

        /// <summary>Higher the numer more important/priotier it is.</summary>
        public int? Weight { get; set; }

        public string Color { get; set; }

        // Integration

        public string ExternalKey { get; set; }
        public string ExternalName { get; set; }

        public string GetName(LanguageCode languageCode)
        {
            // Returns an empty string instead of null when no translation is attached or when it
            // yields null.
            return Name?.GetText(languageCode) ?? "";
        }

        public object Clone()
        {
            // Makes a shallow copy, so Name and other references are shared with the original.
            return this.MemberwiseClone();
        }
    }
}
