/*
 * Stores one string key and string value against an owner Guid.
 */
using System;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public class LooseDataEF : HorizonEntityBase
{
    public Guid OwnerId
    {
        get; set;
    }

    public string Key
    {
        get; set;
    }

    public string Value
    {
        get; set;
    }
}
