/*
 * Holds one CI relation type for the edit modal. Each of its two names comes as a translated text,
 * a required translation id and an inline translation editor. DisplayName joins both translated
 * names into one text.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string NameTranslated { get; set; }

        /// <summary>
        /// Required on a nullable Guid fails when the id is null, so a name translation must exist
        /// before the form validates.
        /// </summary>
        [Required]
        [Display(Name = "Name")]
        public Guid? NameId { get; set; }

        [Display(Name = "Name")]
        [TranslationRequired]
        public TranslationInlineVM Name { get; set; }

        [Display(Name = "Inverse name")]
        public string InverseNameTranslated { get; set; }

        [Required]
        [Display(Name = "Inverse name")]
        public Guid? InverseNameId { get; set; }

        [Display(Name = "Inverse name")]
        [TranslationRequired]
        public TranslationInlineVM InverseName { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        [Display(Name = "Access/Permission")]
        public bool AccessPermissionType { get; set; }

        public CIRelationTypeVM() : base("CIRelationTypes/CIRelationTypeView")
        {
        }
        /// <summary>
        /// Calls this() first so the view name is set, then builds empty translation editors for
        /// the given languages. The parameterless constructor leaves both Name and InverseName
        /// null.
        /// </summary>
        public CIRelationTypeVM(List<LanguageCode> avalaibleLangugaes) : this()
        {
            Name = new TranslationInlineVM(avalaibleLangugaes);
            InverseName = new TranslationInlineVM(avalaibleLangugaes);
        }
        /// <summary>
        /// For example, "contains" and "is part of" give "contains &lt;-&gt; is part of". A null
        /// name concatenates as empty text.
        /// </summary>
        public string DisplayName => NameTranslated + " <-> " + InverseNameTranslated;
    }
}
