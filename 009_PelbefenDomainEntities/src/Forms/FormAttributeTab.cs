/*
 * A tab on a form that form attributes can be assigned to, with an optional translated label and
 * sort position.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.Domain.Entities.Forms;

public class FormAttributeTab : BaseModel
{
    public Guid FormId { get; set; }
    public Guid? LabelId { get; set; }
    public int? OrderIndex { get; set; }

    public virtual FormDefinition Form { get; set; }
    public Translation Label { get; set; }
}
