/*
 * Communication channel entity with a translated name, an optional system code and the issues
 * linked to it.
 */
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models;

public class CommunicationChannelEF : HorizonEntityBase
{
    public CommunicationChannelEF()
    {
        // Issue starts as an empty set, so a new channel can take issues without a null check.
        Issue = new HashSet<IssueEF>();
    }

    /// <summary>
    /// [Obsolete] only produces compiler warnings where NameOld is used.
    /// </summary>
    [Obsolete("This property is not really obsolete, but will update database structure")]
    public string NameOld { get; set; }
    public TranslationEF Name { get; set; }
    public Guid? NameId { get; set; }
    public Guid? SystemCode { get; set; }

    public virtual ICollection<IssueEF> Issue { get; set; }
}
