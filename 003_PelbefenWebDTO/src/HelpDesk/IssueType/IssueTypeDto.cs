/*
 * Carries an issue type and the issue statuses linked to it. The type's name is held three ways:
 * as a ready-translated string, as a translation id, and as an optional nested translation. Beside
 * the name sit two mask strings, an icon, a Guid system type code, an ordering index and an
 * external key. IssueTypeStatusDto pairs one issue type id with one issue status id, and
 * IssueTypeStatus holds those pairs for this type.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueType
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.Translation;

    public class IssueTypeDto : BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Declared non-nullable, unlike the other name fields, while NameId and Name may both be
        /// null.
        /// </summary>
        public string NameTranslated { get; set; }

        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }

        public string? Mask { get; set; }

        public string? ChangeMask { get; set; }

        public string? Icon { get; set; }

        public Guid? SystemTypeCode { get; set; }

        public int OrderIndex { get; set; }

        public string? ExternalKey { get; set; }

        /// <summary>
        /// No initializer, so the list is null until a caller or a mapper sets it.
        /// </summary>
        public List<IssueTypeStatusDto> IssueTypeStatus { get; set; }
    }

    public class IssueTypeStatusDto : BaseDto
    {
        public Guid IssueTypeId { get; set; }

        public Guid IssueStatusId { get; set; }
    }
}
