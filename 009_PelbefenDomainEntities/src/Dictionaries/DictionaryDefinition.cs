/*
 * Defines a named dictionary holding its DictionaryValue entries, which are flat or, when IsTree
 * is set, nested.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Dictionaries;

public class DictionaryDefinition : BaseModel, INamed
{
    public string Name { get; set; }
    public List<DictionaryValue> Values { get; set; }
    public bool IsTree { get; set; }
    public int DictionaryValueType { get; set; }
    public Guid? SystemDictionaryCode { get; set; }
}
