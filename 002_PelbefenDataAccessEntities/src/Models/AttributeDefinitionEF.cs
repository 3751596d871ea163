/*
 * Definition of a custom attribute: its name, translated label, data type, UI control and options,
 * validation settings (required, unique, mask, regex), display and ordering hints, and removal
 * marks. Attribute values refer back to it through their DefinitionId.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

public class AttributeDefinitionEF : HorizonEntityBase
{

    public string Name { get; set; }

    /// <summary>
    /// [Obsolete] only raises compiler warnings where LabelOld is used. The translated Label and
    /// its LabelId sit beside it.
    /// </summary>
    [Obsolete("This property is not really obsolete, but will update database structure")]
    public string LabelOld { get; set; }
    public TranslationEF Label { get; set; }
    public Guid? LabelId { get; set; }
    /// <summary>
    /// DataType decides which typed column AttributeValueEF.GetValue returns for values of this
    /// definition. For example, Decimal reads DecimalValue.
    /// </summary>
    public AttributeDataType DataType { get; set; }
    public AttributeControlType ControlType { get; set; }
    public string? ControlOptions { get; set; }
    public string? DataSource { get; set; }
    public Guid? DictionaryDefinitionId { get; set; }
    public DictionaryDefinitionEF? DictionaryDefinition { get; set; }
    public string DataFormat { get; set; }
    public bool Required { get; set; }
    public bool UserDefined { get; set; }
    public int Module { get; set; }
    public int BusinessObject { get; set; }
    public Guid? SystemAttributeCode { get; set; }
    public bool AvailableForForm { get; set; }
    /// <summary>
    /// Unique is a flag and UniqueExcludes is a free string. Nothing in this class checks either
    /// one.
    /// </summary>
    public bool Unique { get; set; }
    public string UniqueExcludes { get; set; }
    public bool SuggestValues { get; set; }

    public bool IsVisibleOutsideForm { get; set; }
    /// <summary>
    /// OrderIndex is nullable, so a definition may have no position at all.
    /// </summary>
    public int? OrderIndex { get; set; }
    public string ToolTip { get; set; }
    public string Mask { get; set; }
    public string Regex { get; set; }
    public string ValueDisplayTemplate { get; set; }
    public string ExternalKey { get; set; }
    public string Currency { get; set; }
    public ICollection<FormAttributeEF> FormAttribute { get; set; }
    public ConfigurationItemRelationTypeEF CIRelationType { get; set; }
    public Guid? CIRelationTypeId { get; set; }
    /// <summary>
    /// The explicit base() call does the same as the implicit one. The constructor sets no fields,
    /// so FormAttribute and the reference properties start null.
    /// </summary>
    public AttributeDefinitionEF()
        : base()
    {
    }

    /// <summary>
    /// Removal is recorded by RemovedByUserId and RemovedDate, both nullable. A null value means no
    /// removal has been recorded.
    /// </summary>
    public Guid? RemovedByUserId { get; set; }
    public UserIdentityEF RemovedByUser { get; set; }

    public DateTime? RemovedDate { get; set; }
}
