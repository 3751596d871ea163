/*
 * Holds the per-attribute control options edited in a modal and turns them into a JSON string that
 * carries only the options marked as editable. EditableFields is a plain text of property names
 * and decides which options count. ToJson writes the listed options plus EditableFields itself.
 * ApplyEditableFieldsFrom copies the options that another instance lists onto this one. The
 * keyword LetterCaseMode stands for the IsUppercase and IsLowercase pair together. Properties
 * marked JsonIgnore are never written by ToJson.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;

namespace Pelbefen.Web.Console.Models.CMDB.AttributeDefinition
{
    public class FormAttributeControlOptionsVM : ModalContentVM
    {
        /// <summary>
        /// The string handed to ModalContentVM is the view path this modal content is bound to.
        /// </summary>
        public FormAttributeControlOptionsVM() : base("AttributeDefinition/FormAttributeControlOptionsView")
        {
        }

        /// <summary>
        /// JsonIgnore keeps these properties out of any Newtonsoft serialization of the whole view
        /// model; ToJson builds its object by hand and never reads them.
        /// </summary>
        [JsonIgnore]
        public Guid? FormAttributeId { get; set; }
        [JsonIgnore]
        public Guid? SystemAttributeCode { get; set; }
        [JsonIgnore]
        public bool UserDefined { get; set; }
        [JsonIgnore]
        public AttributeDataType? DataTypeId { get; set; }
        // Konfiguracja sposobu wyświetlania kontrolki na formularzu
        public AttributeControlType ControlType { get; set; }
        [JsonIgnore]
        public string Label { get; set; }

        [Display(Name = "Allowed extensions")]
        public string AllowedExtensions { get; set; } // dozwolone rozszerzenia plików
        [Display(Name = "Allowed names")]
        public string AllowedNames { get; set; }
        [Display(Name = "Max length")]
        public int? MaxLength { get; set; }
        [Display(Name = "Min length")]
        public int? MinLength { get; set; }

        [Display(Name = "Max count")]
        public int? MaxCount { get; set; } // Maksymalna ilość załączników
        [Display(Name = "Data text field")]
        public string DataTextField { get; set; }
        public string Operator { get; set; }
        [Display(Name = "Attribute condition")]
        public Guid? AttributeId { get; set; }
        [Display(Name = "Decimal point")]
        public string DecimalPoint { get; set; }
        [Display(Name = "Is uppercase")]
        public bool IsUppercase { get; set; }
        [Display(Name = "Is lowercase")]
        public bool IsLowercase { get; set; }
        public bool Internal { get; set; }
        /// <summary>
        /// Nullable, and IsDateValidationConfigured counts only an explicit true, so null and false
        /// behave the same there.
        /// </summary>
        public bool? CurrentDateTime { get; set; }

        /// <summary>
        /// Used in string attributes with IssueStaticAttribute - this is the link to issue to check if attribute is
        /// in given configuration item
        /// </summary>
        public Guid? DependentCIAttributeId { get; set; }
        public string CalculationFormula { get; set; }
        [Display(Name = "Read only on form")]
        public bool ReadOnly { get; set; } = false;
        /// <summary>
        /// A field is treated as editable when its property name appears anywhere in this text as a
        /// substring, so separators are not parsed. For example "MaxLength,ReadOnly" enables
        /// exactly those two options.
        /// </summary>
        public string EditableFields { get; set; }


        public AttributeTooltipType TooltipType { get; set; }


        /// <summary>
        /// Checks each known option name against EditableFields and copies the matching values into
        /// a JObject. With EditableFields "MaxLength,ReadOnly", MaxLength 50 and ReadOnly false,
        /// the result holds MaxLength 50, ReadOnly false and EditableFields "MaxLength,ReadOnly".
        /// An option that is not listed is left out even when it has a value.
        /// </summary>
        public string ToJson()
        {
            // Replaces a null with an empty string on this instance so that the Contains calls
            // below cannot throw. An empty list then matches no option.
            EditableFields ??= String.Empty;
            var o = new JObject();
            if (EditableFields.Contains(nameof(AllowedExtensions)))
                o[nameof(AllowedExtensions)] = this.AllowedExtensions;
            if (EditableFields.Contains(nameof(AllowedNames)))
                o[nameof(AllowedNames)] = this.AllowedNames;
            if (EditableFields.Contains(nameof(MaxLength)))
                o[nameof(MaxLength)] = this.MaxLength;
            if (EditableFields.Contains(nameof(MinLength)))
                o[nameof(MinLength)] = this.MinLength;
            if (EditableFields.Contains(nameof(IsUppercase)))
                o[nameof(IsUppercase)] = this.IsUppercase;
            if (EditableFields.Contains(nameof(IsLowercase)))
                o[nameof(IsLowercase)] = this.IsLowercase;
            // LetterCaseMode writes both flags at once, so the pair stays together even when
            // neither flag is listed by name.
            if (EditableFields.Contains("LetterCaseMode"))
            {
                o[nameof(IsUppercase)] = this.IsUppercase;
                o[nameof(IsLowercase)] = this.IsLowercase;
            }
            if (EditableFields.Contains(nameof(MaxCount)))
                o[nameof(MaxCount)] = this.MaxCount;
            if (EditableFields.Contains(nameof(DataTextField)))
                o[nameof(DataTextField)] = this.DataTextField;
            if (EditableFields.Contains(nameof(AttributeId)))
                o[nameof(AttributeId)] = this.AttributeId;
            if (EditableFields.Contains(nameof(Operator)))
                o[nameof(Operator)] = this.Operator;
            if (EditableFields.Contains(nameof(CurrentDateTime)))
                o[nameof(CurrentDateTime)] = this.CurrentDateTime;
            if (EditableFields.Contains(nameof(DecimalPoint)))
                o[nameof(DecimalPoint)] = this.DecimalPoint;
            if (EditableFields.Contains(nameof(ReadOnly)))
                o[nameof(ReadOnly)] = this.ReadOnly;
            // The enum is stored as its integer value, not its name.
            if (EditableFields.Contains(nameof(TooltipType)))
                o[nameof(TooltipType)] = (int)TooltipType;
            // EditableFields is added only after at least one option has been written, so an
            // instance with nothing listed serializes to "{}".
            if (o.HasValues)
                o[nameof(EditableFields)] = this.EditableFields;
            return o.HasValues ? o.ToString() : "{}";
        }

        /// <summary>
        /// Copies onto this instance only the options named in source.EditableFields, using the
        /// same substring test and LetterCaseMode rule as ToJson. This instance's own
        /// EditableFields is left unchanged, and a null source changes nothing.
        /// </summary>
        public void ApplyEditableFieldsFrom(FormAttributeControlOptionsVM source)
        {
            if (source == null)
                return;

            // Replaces a null on the source object, not on this one, before the substring tests
            // run.
            source.EditableFields ??= String.Empty;

            if (source.EditableFields.Contains(nameof(AllowedExtensions)))
                AllowedExtensions = source.AllowedExtensions;
            if (source.EditableFields.Contains(nameof(AllowedNames)))
                AllowedNames = source.AllowedNames;
            if (source.EditableFields.Contains(nameof(MaxLength)))
                MaxLength = source.MaxLength;
            if (source.EditableFields.Contains(nameof(MinLength)))
                MinLength = source.MinLength;
            if (source.EditableFields.Contains(nameof(IsUppercase)))
                IsUppercase = source.IsUppercase;
            if (source.EditableFields.Contains(nameof(IsLowercase)))
                IsLowercase = source.IsLowercase;
            if (source.EditableFields.Contains("LetterCaseMode"))
            {
                IsUppercase = source.IsUppercase;
                IsLowercase = source.IsLowercase;
            }
            if (source.EditableFields.Contains(nameof(MaxCount)))
                MaxCount = source.MaxCount;
            if (source.EditableFields.Contains(nameof(DataTextField)))
                DataTextField = source.DataTextField;
            if (source.EditableFields.Contains(nameof(AttributeId)))
                AttributeId = source.AttributeId;
            if (source.EditableFields.Contains(nameof(Operator)))
                Operator = source.Operator;
            if (source.EditableFields.Contains(nameof(CurrentDateTime)))
                CurrentDateTime = source.CurrentDateTime;
            if (source.EditableFields.Contains(nameof(DecimalPoint)))
                DecimalPoint = source.DecimalPoint;
            if (source.EditableFields.Contains(nameof(ReadOnly)))
                ReadOnly = source.ReadOnly;
            if (source.EditableFields.Contains(nameof(TooltipType)))
                TooltipType = source.TooltipType;
        }

        /// <summary>
        /// Date validation needs a non-empty Operator plus something to compare against: either a
        /// chosen AttributeId or CurrentDateTime set to true. Operator "&gt;" with CurrentDateTime
        /// true gives true. The same setup with a null Operator gives false.
        /// </summary>
        public bool IsDateValidationConfigured =>
            (AttributeId != null || CurrentDateTime == true) && !string.IsNullOrEmpty(Operator);
    }
}
