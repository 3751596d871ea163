/*
 * Defines a form for a module and a business object type. It carries flags for default, workflow,
 * agent and user use, plus its form attributes and linked document form definitions. Create is the
 * factory.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.Forms;

public class FormDefinition : BaseModel, INamed
{
    public string Name { get; set; }
    public bool Default { get; set; }
    public int Module { get; set; }
    public int BusinessObject { get; set; }
    public Guid? SystemFormCode { get; set; }

    public bool IsWorkflowForm { get; set; }

    public bool Agent { get; set; }
    public bool User { get; set; }

    public int Type { get; set; }
    public int AttributeAlignmentType { get; set; }

    public virtual List<FormAttribute> FormAttribute { get; set; }

    public List<DocumentFormDefinition> DocumentFormDefinition { get; set; }

    /// <summary>
    /// Stores the module, business object and form type enums as their int values. Each call gets a
    /// new Guid Id. The optional alignment type defaults to 0 and the system code defaults to null.
    /// </summary>
    public static FormDefinition Create(Guid dralaDexId, string name, MHModule module, BusinessObjectType businessObjectType,
        FormDefinitionType type, bool _default, bool isWorkflowForm,
        bool agent, bool user, int attributeAlignmentType = 0, Guid? systemFormCode = null)
    {
        return new FormDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = dralaDexId,
            Name = name,
            Module = (int)module,
            BusinessObject = (int)businessObjectType,
            Default = _default,
            IsWorkflowForm = isWorkflowForm,
            Agent = agent,
            User = user,
            Type = (int)type,
            AttributeAlignmentType = attributeAlignmentType,
            SystemFormCode = systemFormCode
        };
    }
}
