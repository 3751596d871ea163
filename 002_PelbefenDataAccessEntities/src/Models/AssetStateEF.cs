/*
 * Asset state entity with a translated name, a color string, an optional system code and a
 * disabled flag, plus the assets that carry this state.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models;

public class AssetStateEF : HorizonEntityBase
{
    /// <summary>
    /// [Obsolete] only makes the compiler warn where NameOld is used. The property stays readable
    /// and writable beside the translated Name.
    /// </summary>
    [Obsolete("This property is not really obsolete, but will update database structure")]
    public string NameOld { get; set; }
    public TranslationEF Name { get; set; }
    public Guid? NameId { get; set; }
    public string Color { get; set; }
    public Guid? SystemStateCode { get; set; }
    public bool Disabled { get; set; }
    public ICollection<AssetEF> Asset { get; set; }
}
