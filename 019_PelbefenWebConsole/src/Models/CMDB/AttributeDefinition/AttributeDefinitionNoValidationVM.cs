/*
 * Holds one attribute definition for display and editing, with no validation rules beyond display
 * names. Its control options travel as one JSON string, ControlOptions. DeserializeControlOptions
 * spreads that JSON over the option properties and applies defaults. SerilizeControlOptions packs
 * a fixed set of those properties back into the string. The two Translate overloads localise the
 * dictionary definition, descriptive content and tooltip through a TranslationService, one of them
 * scoped to a tenant.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using System.Web;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class AttributeDefinitionNoValidationVM : ITranslatable
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Label")]
        public string LabelTranslated { get; set; }

        [Display(Name = "Label")]
        public Guid? LabelId { get; set; }

        [Display(Name = "Data type")]
        public AttributeDataType? DataTypeId { get; set; }

        [Display(Name = "Control type")]
        public int ControlTypeId { get; set; }

        /// <summary>
        /// Builds a new DataTypeVM on every read, using the current Localizer. A null DataTypeId
        /// gives an empty string.
        /// </summary>
        [Display(Name = "Data type")]
        public string DataTypeDisplayName => DataTypeId is not null ? new DataTypeVM((AttributeDataType)DataTypeId, Localizer).DisplayName : "";

        [Display(Name = "Dictionary definition")]
        public Guid? DictionaryDefinitionId { get; set; }

        public Guid? SystemAttributeCode { get; set; }
        public DictionaryDefinitionVM DictionaryDefinition { get; set; }

        [Display(Name = "Data format")]
        public string DataFormat { get; set; }

        [Display(Name = "Required")]
        public bool Required { get; set; }
        public bool UserDefined { get; set; }

        [Display(Name = "Unique")]
        public bool Unique { get; set; }
        public Guid? CIRelationTypeId { get; set; }

        public bool IsVisibleOutsideForm { get; set; }

        public IStringLocalizer Localizer { get; set; }

        [Display(Name = "Dictionary name")]
        public string DictionaryDefinitionName => DictionaryDefinition is not null ? DictionaryDefinition.Name : "";



        /// <summary>
        /// A JSON form of ControlOptionsVM. The option properties below get their values from it
        /// only when DeserializeControlOptions runs. Mask, Currency, SuggestValues, ToolTip and
        /// DataSource are not part of it.
        /// </summary>
        public string ControlOptions { get; set; }


        [Display(Name = "Content")]
        public string Content { get; set; }


        [Display(Name = "Max length")]
        public int? MaxLength { get; set; }

        [Display(Name = "Min length")]
        public int? MinLength { get; set; }

        public string? DecimalPoint { get; set; }


        [Display(Name = "Max count")]
        public int? MaxCount { get; set; }


        [Display(Name = "Icon")]
        public string Icon { get; set; }


        [Display(Name = "Mask")]
        public string? Mask { get; set; }

        public bool? ItemsSideBySide { get; set; }
        public int? OrderIndex { get; set; }
        public bool IsUppercase { get; set; }
        public bool IsLowercase { get; set; }
        public bool Internal { get; set; }
        public bool SuggestValues { get; set; }

        [Display(Name = "ToolTip")]
        public string ToolTip { get; set; }

        public AttributeTooltipType TooltipType { get; set; }

        public string? Currency { get; set; }

        public Guid? DependentCIAttributeId { get; set; }
        public string? CalculationFormula { get; set; }
        public bool ReadOnly { get; set; }


        public DataSourceVM DataSource { get; set; }

        /// <summary>
        /// A null, empty or whitespace string, or JSON that deserialises to null, all fall back to
        /// a fresh ControlOptionsVM, so the assignments below always have a source object. Missing
        /// values get defaults: MaxCount 1, Icon "fa fa-text", ItemsSideBySide false.
        /// </summary>
        public void DeserializeControlOptions()
        {
            var output = string.IsNullOrWhiteSpace(ControlOptions) ? new() : Newtonsoft.Json.JsonConvert.DeserializeObject<ControlOptionsVM>(ControlOptions) ?? new();

            Content = output.Content;
            MaxLength = output.MaxLength;
            MinLength = output.MinLength;
            MaxCount = output.MaxCount ?? 1;
            Icon = output.Icon ?? "fa fa-text";
            ItemsSideBySide = output.ItemsSideBySide ?? false;
            // DataTypeId must be set before this call. For example, empty options with DataTypeId
            // Decimal give "n2", while Text or a null DataTypeId gives "n0". An explicit
            // DecimalPoint in the JSON always wins.
            DecimalPoint = output.DecimalPoint ?? (DataTypeId == AttributeDataType.Decimal ? "n2" : "n0");
            IsUppercase = output.IsUppercase;
            IsLowercase = output.IsLowercase;
            Internal = output.Internal;
            DependentCIAttributeId = output.DependentCIAttributeId;
            CalculationFormula = output.CalculationFormula;
            ReadOnly = output.ReadOnly;
            TooltipType = output.TooltipType;
        }

        /// <summary>
        /// Writes every option field, so a round trip keeps them.
        /// </summary>
        public void SerilizeControlOptions()
        {
            // Content is HTML-decoded before it is stored, so "&lt;b&gt;" is saved as "<b>".
            // MaxCount is written as is, so a null comes back as 1 on the next
            // DeserializeControlOptions.
            ControlOptions = Newtonsoft.Json.JsonConvert.SerializeObject(new ControlOptionsVM()
            {
                Content = HttpUtility.HtmlDecode(Content),
                MaxLength = MaxLength,
                MinLength = MinLength,
                MaxCount = MaxCount,
                Icon = Icon,
                ItemsSideBySide = ItemsSideBySide,
                DecimalPoint = DecimalPoint,
                IsUppercase = IsUppercase,
                IsLowercase = IsLowercase,
                Internal = Internal,
                DependentCIAttributeId = DependentCIAttributeId,
                CalculationFormula = CalculationFormula,
                ReadOnly = ReadOnly,
                TooltipType = TooltipType,
            });
        }

        /// <summary>
        /// The dictionary definition is translated first, when one is present. Content is
        /// translated only for the Descriptive data type, because other types hold no display text
        /// there. ToolTip is translated in every case.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            if (DictionaryDefinition is not null)
                await DictionaryDefinition.Translate(translationService);

            if (DataTypeId == AttributeDataType.Descriptive)
            {
                Content = await translationService.Translate(Content);
            }

            ToolTip = await translationService.Translate(ToolTip);
        }
        /// <summary>
        /// Same steps as the overload above, but each lookup passes tenantId through to the
        /// translation service and the dictionary definition.
        /// </summary>
        public async Task Translate(TranslationService translationService, Guid tenantId)
        {
            if (DictionaryDefinition is not null)
                await DictionaryDefinition.Translate(translationService,tenantId);

            if (DataTypeId == AttributeDataType.Descriptive)
            {
                Content = await translationService.Translate(Content, tenantId);
            }

            ToolTip = await translationService.Translate(ToolTip, tenantId);
        }
    }
}
