/*
 * A Key/Value setting that can be placed in a ConfigurationGroup through ConfigurationGroupId;
 * construction assigns a new Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Configurations;

public class Configuration : BaseModel
{
    public Configuration()
    {
        Id = Guid.NewGuid();
    }

    public string Key { get; set; }

    public string Value { get; set; }

    public Guid? ConfigurationGroupId { get; set; }
}
