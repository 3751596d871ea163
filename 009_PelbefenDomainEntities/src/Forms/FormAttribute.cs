/*
 * Places one attribute definition on a form with an optional tab, parent/child nesting, a layout
 * position, a default value, a filter, a label and display conditions. Create builds a new entry
 * with a fresh Id.
 */
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.UserConfiguration;

namespace Pelbefen.Domain.Entities.Forms;

public class FormAttribute : BaseModel
{
    public Guid FormId { get; set; }
    public Guid AttributeId { get; set; }
    public Guid? FormAttributeTabId { get; set; }

    public AttributeDefinition Attribute { get; set; }

    public FormAttributeTab FormAttributeTab { get; set; }

    public Guid? ParentId { get; set; }

    public FormAttribute Parent { get; set; }

    public List<FormAttribute> Children { get; set; }

    /// <summary>
    /// Stored as an int. Create sets it to 1 when required and 0 otherwise.
    /// </summary>
    public int AttributeRequired { get; set; }

    

    public int LayoutOrderIndex { get; set; }
    public int LayoutSectionNumber { get; set; }

    public string DefaultValue { get; set; }
    public string DataFilter { get; set; }
    public string Label { get; set; }

    public string ControlOptions { get; set; }

    public virtual FormDefinition Form { get; set; }

    public Guid? SelectViewDefinitionId { get; set; }
    public UIViewDefinition SelectViewDefinition { get; set; }


    public List<FormAttributeCondition> FormAttributeCondition { get; set; }

    public bool HasCondition { get; set; }
    public bool HasAnySubFormAttribute { get; set; }


    /// <summary>
    /// Starts with an empty condition list, so callers can add conditions without a null check, and
    /// with no tab assigned.
    /// </summary>
    public FormAttribute()
    {
        FormAttributeCondition = new List<FormAttributeCondition>();
        FormAttributeTabId = null;
    }

    /// <summary>
    /// Wraps the label in "#{...}", so "Name" becomes "#{Name}". Parent, control options, select
    /// view and the condition flags keep their defaults. The condition list still exists because
    /// the constructor runs before the object initializer.
    /// </summary>
    public static FormAttribute Create(Guid dralaDexId, string label, Guid formId, Guid attributeId,
        int layoutOrderIndex, int layoutSectionNumber, bool reguired = false,
        Guid? formAttributeTabId = null, string? dataFilter = null, string? defaultValue = null)
    {
        return new FormAttribute
        {
            Id = Guid.NewGuid(),
            DralaDexId = dralaDexId,
            Label = "#{" + label + "}",
            FormId = formId,
            AttributeId = attributeId,
            FormAttributeTabId = formAttributeTabId,
            LayoutOrderIndex = layoutOrderIndex,
            LayoutSectionNumber = layoutSectionNumber,
            AttributeRequired = reguired == true ? 1 : 0,
            DataFilter = dataFilter,
            DefaultValue = defaultValue
        };
    }
}
