/*
 * View model for creating, editing and showing one attribute definition. Validation attributes
 * check the name, label and data type, and computed properties build display strings through
 * DataTypeVM and the linked dictionary definition. Several options live in one JSON string,
 * ControlOptions. DeserializeControlOptions unpacks it into flat properties and
 * SerilizeControlOptions packs those properties back. To load, call deserialize after
 * ControlOptions is set; to save, call serialize after the flat properties are edited. Translate
 * localizes the tooltip and the dictionary definition through a TranslationService.
 */
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class AttributeDefinitionVM : ITranslatable
    {
        public Guid? Id { get; set; }
        public BusinessObjectType? BusinessObject { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [RegularExpression("^[a-zA-Z0-9]*$", ErrorMessage = "Only Alphabets allowed!")]
        public string? Name { get; set; }

        [Display(Name = "Label")]
        public string LabelTranslated { get; set; }
        /// <summary>
        /// Joins the name and the translated label with " - ": "Serial" and "Serial number" give
        /// "Serial - Serial number". A null part becomes empty.
        /// </summary>
        public string NamePlusLabel { get { return Name + " - " + LabelTranslated; } }

        [Display(Name = "Label")]
        [Required(ErrorMessage = "Label is required!")]
        public Guid? LabelId { get; set; }

        [Display(Name = "Label")]
        [global::Pelbefen.Web.Console.Helpers.Validation.TranslationRequired]
        public TranslationInlineVM? Label { get; set; }

        [Display(Name = "Data type")]
        [Required(ErrorMessage = "Data type is required!")]
        public AttributeDataType? DataTypeId { get; set; }

        [Display(Name = "Control type")]
        public int ControlTypeId { get; set; }

        [Display(Name = "Data type")]
        public string? DataTypeDisplayName
        {
            get
            {
                if (this.DataTypeId != null)
                {
                    // Uses Localizer for the wording. If no localizer is set, DataTypeVM returns
                    // an empty string, as it does for data types it has no case for.
                    return new DataTypeVM(this.DataTypeId.Value, Localizer).DisplayName;
                }
                else
                {
                    return "";
                }
            }
        }

        [Display(Name = "Dictionary definition")]
        public Guid? DictionaryDefinitionId { get; set; }
        public Guid? SystemAttributeCode { get; set; }
        public DictionaryDefinitionVM? DictionaryDefinition { get; set; }

        [Display(Name = "Custom datasource")]
        public AttributeCustomDatasourceType? CustomDatasourceType { get; set; }

        [Display(Name = "Custom datasource")]
        public AttributeCustomValueDatasourceType? CustomValueDatasourceType { get; set; }


        [Display(Name = "Data format")]
        public string? DataFormat { get; set; }


        [Display(Name = "Data format")]
        public string? DecimalPoint { get; set; }

        [Display(Name = "Required")]
        public bool Required { get; set; }

        public bool UserDefined { get; set; }

        [Display(Name = "Unique")]
        public bool Unique { get; set; }

        [Display(Name = "Unique check excludes")]
        public string? UniqueExcludes { get; set; }

        [Display(Name = "Is visible outside form")]
        public bool IsVisibleOutsideForm { get; set; }

        [Display(Name = "Is uppercase")]
        public bool IsUppercase { get; set; }

        [Display(Name = "Is lowercase")]
        public bool IsLowercase { get; set; }

        [Display(Name = "Attribute role in relationship")]
        public bool AttributeValueIsRelationParent { get; set; } = true;

        /// <summary>
        /// Used by DataTypeDisplayName. No constructor here sets it, so assign it before that
        /// property is read, or the name comes back empty.
        /// </summary>
        public IStringLocalizer? Localizer { get; set; }

        [Display(Name = "Dictionary name")]
        public string DictionaryDefinitionName
        {
            get
            {
                if (DictionaryDefinition != null)
                {
                    return DictionaryDefinition.Name;
                }
                return "";
            }
        }
        public string? ControlOptions { get; set; } 

        [Display(Name = "Synchronize CI relationships")]
        public bool SyncCIRelations { get; set; }

        [Display(Name = "Content")]
        public string? Content { get; set; }

        [Display(Name = "Max length")]
        public int? MaxLength { get; set; }

        [Display(Name = "Min length")]
        public int? MinLength { get; set; }

        [Display(Name = "Max count")]
        public int? MaxCount { get; set; }

        [Display(Name = "Icon")]
        public string? Icon { get; set; }

        [Display(Name = "Items side by side")]
        public bool? ItemsSideBySide { get; set; }

        [Display(Name = "Index")]
        public int? OrderIndex { get; set; }


        [Display(Name = "Value display template")]
        public string? ValueDisplayTemplate { get; set; }

        [Display(Name = "ToolTip content")]
        public string? ToolTip { get; set; }

        [Display(Name = "ToolTip display type")]
        public AttributeTooltipType TooltipType { get; set; }

        [Display(Name = "Mask")]
        public string? Mask { get; set; }

        [Display(Name = "Regex")]
        public string? Regex { get; set; }

        [Display(Name = "CI relation type")]
        public Guid? CIRelationTypeId { get; set; }

        [Display(Name = "External Key")]
        public string? ExternalKey { get; set; }

        [Display(Name = "Suggest values")]
        public bool SuggestValues { get; set; }

        [Display(Name = "Currency")]
        public string? Currency { get; set; }

        [Display(Name = "DependentCIAttributeId")]
        public Guid? DependentCIAttributeId { get; set; }

        [Display(Name = "Calculation formula")]
        public string? CalculationFormula { get; set; }

        [Display(Name = "Read only on form")]
        public bool ReadOnly { get; set; }

        public AttributeDefinitionVM(List<Shared.LanguageCode> avalaibleLangugaes)
        {
            // Prepares an inline translation for each given language. The parameterless
            // constructor leaves Label null.
            Label = new TranslationInlineVM(avalaibleLangugaes);
        }

        public AttributeDefinitionVM()
        {
        }

        public void DeserializeControlOptions()
        {
            ControlOptionsVM model = new ControlOptionsVM();

            // If ControlOptions is null, model stays a fresh ControlOptionsVM, and the assignments
            // below fall back to explicit defaults or to that object's default values.
            if (ControlOptions != null)
                model = JsonConvert.DeserializeObject<ControlOptionsVM>(ControlOptions);

            // When no JSON is stored, the ternaries supply defaults: empty content, lengths 0,
            // MaxCount 1, icon "fa fa-text", not side by side, format "n0" and no case change. A
            // null JSON field also falls back to its default for MaxCount, Icon, ItemsSideBySide
            // and DecimalPoint. MaxLength and MinLength instead keep a null from the JSON.
            Content = ControlOptions != null ? model.Content : "";
            MaxLength = ControlOptions != null ? model.MaxLength : 0;
            MinLength = ControlOptions != null ? model.MinLength : 0;
            MaxCount = ControlOptions != null ? model.MaxCount ?? 1 : 1;
            Icon = ControlOptions == null ? "fa fa-text" : model.Icon ?? "fa fa-text";
            ItemsSideBySide = ControlOptions != null ? model.ItemsSideBySide ?? false : false;
            DecimalPoint = ControlOptions == null ? "n0" : model.DecimalPoint ?? "n0";
            IsUppercase = ControlOptions != null ? model.IsUppercase : false;
            IsLowercase = ControlOptions != null ? model.IsLowercase : false;
            // These take the JSON values directly. With no JSON they get the defaults of
            // ControlOptionsVM: false, null or the enum's zero value.
            SyncCIRelations = model.SyncCIRelations;
            AttributeValueIsRelationParent = model.AttributeValueIsRelationParent;
            DependentCIAttributeId = model.DependentCIAttributeId;
            CalculationFormula = model.CalculationFormula;
            ReadOnly = model.ReadOnly;
            TooltipType = model.TooltipType;
        }

        /// <summary>
        /// Rebuilds ControlOptions from the flat properties. Call it before saving, because edits
        /// to those properties do not reach ControlOptions otherwise. Internal is not carried, so
        /// it is written as false.
        /// </summary>
        public void SerilizeControlOptions()
        {
            // Content is HTML-decoded, so "&lt;b&gt;" is stored as "<b>". Every whitespace run is
            // removed from CalculationFormula, so "a + b" becomes "a+b", and a null formula
            // becomes an empty string.
            ControlOptions = JsonConvert.SerializeObject(new ControlOptionsVM()
            {
                Content = System.Web.HttpUtility.HtmlDecode(Content),
                MaxLength = MaxLength,
                MinLength = MinLength,
                MaxCount = MaxCount,
                Icon = Icon,
                ItemsSideBySide = ItemsSideBySide,
                DecimalPoint = DecimalPoint,
                IsLowercase = IsLowercase,
                IsUppercase = IsUppercase,
                SyncCIRelations = SyncCIRelations,
                AttributeValueIsRelationParent = AttributeValueIsRelationParent,
                DependentCIAttributeId = DependentCIAttributeId,
                CalculationFormula = System.Text.RegularExpressions.Regex.Replace(CalculationFormula ?? string.Empty, @"\s+", ""),
                ReadOnly = ReadOnly,
                TooltipType = TooltipType,
            });
        }

        public async Task Translate(TranslationService translationService)
        {
            // If a dictionary definition is present, it is translated first. A null one is
            // skipped.
            if (this.DictionaryDefinition != null)
            {
                await this.DictionaryDefinition.Translate(translationService);
            }

            // The tooltip is replaced in place by the service's translation of it.
            this.ToolTip = await translationService.Translate(this.ToolTip);
        }
    }
}
