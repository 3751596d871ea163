/*
 * A tab that groups form attributes. It carries both the translation record and an already
 * translated label string, plus an optional order index.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.Core.FormAttribute
{
    public class FormAttributeTabDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid FormId { get; set; }
        public string LabelTranslated { get; set; }
        public Guid? LabelId { get; set; }
        public TranslationDto Label { get; set; }
        public int? OrderIndex { get; set; }
    }
}
