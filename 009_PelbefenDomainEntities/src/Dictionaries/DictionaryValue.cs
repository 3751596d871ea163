/*
 * One dictionary entry linked by DictionaryDefinitionId, with an optional parent value, an order
 * index, external key/name fields and the user conditional groups it is tied to.
 */
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Dictionaries;

public class DictionaryValue : BaseModel
{
    public Guid DictionaryDefinitionId { get; set; }

    public string Value { get; set; }
    public string FullPathValue { get; set; }
    public Guid? ParentId { get; set; }
    public int OrderIndex { get; set; }

    public bool HiddenForSelection { get; set; }

    public string ExternalKey { get; set; }
    public string ExternalName { get; set; }

    public Guid? SystemValueCode { get; set; }

    public List<DictionaryValueUserConditionalGroup> EligibleUserConditionalGroups { get; set; }
}
