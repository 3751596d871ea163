/*
 * Entity describing one configurable attribute: its data and control types, a translated label,
 * validation and display settings, and integer links to a module and business object. The Create
 * overloads build a user-defined definition with a label translation keyed by the attribute name.
 * The CreateSystem overloads call Create and then turn the result into a system attribute.
 * DeserializeControlOptions turns the ControlOptions JSON string into a ControlOptions object with
 * defaults filled in, and IsInline tests the system code against the shared inline list.
 */
using Newtonsoft.Json;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.CMDB.Attributes;

public class AttributeDefinition : BaseModel
{
    /// <summary>
    /// Gives new instances an empty DataSource, so the property is not null; the object
    /// initializers in Create do not replace it.
    /// </summary>
    public AttributeDefinition()
    {
        DataSource = new DataSource(); ;
    }

    public string Name { get; set; }
    public string LabelOld { get; set; }
    public Translation Label { get; set; }
    public Guid? LabelId { get; set; }
    public AttributeDataType DataType { get; set; }
    public AttributeControlType ControlType { get; set; }
    public string ControlOptions { get; set; }
    public DataSource DataSource { get; set; }
    public string DataFormat { get; set; }
    public bool Required { get; set; } = false;
    public bool UserDefined { get; set; }

    public Guid? DictionaryDefinitionId { get; set; }
    public DictionaryDefinition DictionaryDefinition { get; set; }

    //Old platform links
    public int Module { get; set; }
    public int BusinessObject { get; set; }

    //new platform links
    public Guid? SystemAttributeCode { get; set; }

    public bool AvailableForForm { get; set; } = false;
    public bool Unique { get; set; } = false;
    public bool SuggestValues { get; set; } = false;
    public string UniqueExcludes { get; set; }
    public bool IsVisibleOutsideForm { get; set; }

    public int? OrderIndex { get; set; } = null;
    public string ToolTip { get; set; }
    public string Mask { get; set; }
    public string Regex { get; set; } = null;
    public string ValueDisplayTemplate { get; set; } = null;
    public string ExternalKey { get; set; }
    public string Currency { get; set; }
    public Guid? CIRelationTypeId { get; set; }

    /// <summary>
    /// Always false without a system code. With one, it is true only if the code is in
    /// Pelbefen.Shared.SystemAttributeCode.GetInlineAttributeCodes.
    /// </summary>
    public bool IsInline()
    {
        if (SystemAttributeCode.HasValue)
        {
            return Pelbefen.Shared.SystemAttributeCode.GetInlineAttributeCodes().Contains(SystemAttributeCode.Value);
        }

        return false;
    }

    /// <summary>
    /// Builds through the four-label Create, which sets UserDefined to true. It then overwrites
    /// UserDefined with false and sets the system code, visibility and uniqueness, so the same name
    /// yields the same label key as a user-defined attribute.
    /// </summary>
    public static AttributeDefinition CreateSystem(Guid dralaDexId,
        MHModule module,
        BusinessObjectType businessObjectType,
        AttributeDataType dataType,
        AttributeControlType controlType,
        Guid systemAttributeCode,
        string name,
        string labelPL,
        string labelEN,
        string labelDE,
        string labelES,
        bool required = false,
        bool awaiableForForm = true,
        bool isVisibleOutsideForm = true,
        bool unique = false
        )
    {
        var record = Create(dralaDexId, module, businessObjectType, dataType, controlType, name, labelPL, labelEN,
                                labelDE, labelES, required, awaiableForForm);

        record.SystemAttributeCode = systemAttributeCode;
        record.UserDefined = false;
        record.IsVisibleOutsideForm = isVisibleOutsideForm;
        record.Unique = unique;

        return record;
    }

    /// <summary>
    /// Same steps as the four-label CreateSystem, but it also passes labelFR, labelVI and labelNL
    /// on to the seven-label Create.
    /// </summary>
    public static AttributeDefinition CreateSystem(Guid dralaDexId,
        MHModule module,
        BusinessObjectType businessObjectType,
        AttributeDataType dataType,
        AttributeControlType controlType,
        Guid systemAttributeCode,
        string name,
        string labelPL,
        string labelEN,
        string labelDE,
        string labelES,
        string labelFR,
        string labelVI,
        string labelNL,
        bool required = false,
        bool awaiableForForm = true,
        bool isVisibleOutsideForm = true,
        bool unique = false
    )
    {
        var record = Create(dralaDexId, module, businessObjectType, dataType, controlType, name, labelPL, labelEN,
            labelDE, labelES, labelFR,labelVI, labelNL, required, awaiableForForm);

        record.SystemAttributeCode = systemAttributeCode;
        record.UserDefined = false;
        record.IsVisibleOutsideForm = isVisibleOutsideForm;
        record.Unique = unique;

        return record;
    }

    /// <summary>
    /// Assigns a fresh Id and stores module and business object as their enum integer values. It
    /// creates the label under the key AttributeDefinition_{name}_Label, so name Serial gives
    /// AttributeDefinition_Serial_Label. Translation.CreateSystem receives labelEN before labelPL,
    /// in a different order from this method's own parameters.
    /// </summary>
    public static AttributeDefinition Create(Guid dralaDexId, MHModule module, BusinessObjectType businessObjectType, AttributeDataType dataType, AttributeControlType controlType, string name, string labelPL, string labelEN, string labelDE, string labelES, bool required = false, bool awaiableForForm = true)
    {
        return new AttributeDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = dralaDexId,
            Module = (int)module,
            BusinessObject = (int)businessObjectType,
            DataType = dataType,
            ControlType = controlType,
            Name = name,
            Label = Translation.CreateSystem($"AttributeDefinition_{name}_Label", labelEN, labelPL, labelDE, labelES),
            Required = required,
            AvailableForForm = awaiableForForm,
            UserDefined = true
        };
    }
    /// <summary>
    /// Seven-label variant with the same key scheme, the same defaults and the same labelEN-first
    /// argument order.
    /// </summary>
    public static AttributeDefinition Create(Guid dralaDexId, MHModule module, BusinessObjectType businessObjectType, AttributeDataType dataType, AttributeControlType controlType, string name, string labelPL, string labelEN, string labelDE, string labelES,string labelFR,string labelVI, string labelNL, bool required = false, bool awaiableForForm = true)
    {
        return new AttributeDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = dralaDexId,
            Module = (int)module,
            BusinessObject = (int)businessObjectType,
            DataType = dataType,
            ControlType = controlType,
            Name = name,
            Label = Translation.CreateSystem($"AttributeDefinition_{name}_Label", labelEN, labelPL, labelDE, labelES,labelFR,labelVI,labelNL),
            Required = required,
            AvailableForForm = awaiableForForm,
            UserDefined = true
        };
    }

    /// <summary>
    /// When ControlOptions is null, every option gets a fixed default: empty Content, lengths 0,
    /// MaxCount 1, icon fa fa-text, ItemsSideBySide false, DecimalPoint n0 and no case forcing.
    /// When JSON is present, its values are kept and only gaps are filled. For example,
    /// {"MaxLength":50} yields MaxLength 50, MinLength null, MaxCount 1, Icon fa fa-text,
    /// ItemsSideBySide false and DecimalPoint n0.
    /// </summary>
    public ControlOptions DeserializeControlOptions()
    {
        var options = new ControlOptions();
        if (this.ControlOptions != null)
        {
            // Replaces the default instance entirely, so any member absent from the JSON starts at
            // its ControlOptions default.
            options = JsonConvert.DeserializeObject<ControlOptions>(ControlOptions);
        }

        // With JSON present, Content, MaxLength and MinLength keep the parsed value even when it
        // is null; only the null case forces empty or zero.
        options.Content = ControlOptions != null ? options.Content : "";
        options.MaxLength = ControlOptions != null ? options.MaxLength : 0;
        options.MinLength = ControlOptions != null ? options.MinLength : 0;
        // Applied in both cases, so a missing or null MaxCount always becomes 1.
        options.MaxCount = options.MaxCount.GetValueOrDefault(1);
        options.Icon = ControlOptions == null ? "fa fa-text" : options.Icon ?? "fa fa-text";
        // Unlike MaxLength, a missing ItemsSideBySide in the JSON is collapsed to false rather
        // than left null.
        options.ItemsSideBySide = ControlOptions != null ? options.ItemsSideBySide.GetValueOrDefault() : false;
        // The n0 default is used both when there is no JSON and when the JSON omits DecimalPoint.
        options.DecimalPoint = ControlOptions == null ? "n0" : options.DecimalPoint ?? "n0";
        options.IsUppercase = ControlOptions != null ? options.IsUppercase : false;
        options.IsLowercase = ControlOptions != null ? options.IsLowercase : false;

        return options;
    }

}
