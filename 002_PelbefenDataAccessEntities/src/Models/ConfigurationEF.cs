/*
 * Key-value setting row, optionally placed in a ConfigurationGroupEF through a nullable group Id.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ConfigurationEF : HorizonEntityBase
{
    public string Key { get; set; }
    public string Value { get; set; }
    public Guid? ConfigurationGroupId { get; set; }
    public ConfigurationGroupEF? ConfigurationGroup { get; set; }
}
