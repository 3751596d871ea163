/*
 * Join entity linking one dictionary value to one user conditional group, carrying both foreign
 * keys and both navigation properties.
 */
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Dictionaries;

public class DictionaryValueUserConditionalGroup : BaseModel
{
    public Guid DictionaryValueId { get; set; }
    public Guid UserConditionalGroupId { get; set; }

    public DictionaryValue DictionaryValue { get; set; }

    public UserConditionalGroup UserConditionalGroup { get; set; }
}
