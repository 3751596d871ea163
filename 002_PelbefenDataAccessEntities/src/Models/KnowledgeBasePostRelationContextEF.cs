using System;
using System.Collections.Generic;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public partial class KnowledgeBasePostRelationContextEF : HorizonEntityBase
{
    /// <summary>
    /// Preset to an empty set, so relations can be added to a new context directly.
    /// </summary>
    public KnowledgeBasePostRelationContextEF()
    {
        KnowledgeBasePostRelation = new HashSet<KnowledgeBasePostRelationEF>();
    }

    /// <summary>
    /// Vonatkozó hivatkozás típusa
    /// </summary>
    public byte? RelationType
    {
        // Stored as byte?, so values range from 0 to 255. Null means no type is set.
        get; set;
    }

    /// <summary>
    /// Név
    /// </summary>
    public string Name
    {
        get; set;
    }

    /// <summary>
    /// Felhasználó hozta létre
    /// </summary>
    public bool UserDefined
    {
        // UserDefined and SystemCode separate contexts created by users from those the system
        // refers to by code.
        get; set;
    }

    /// <summary>
    /// Conditional guid
    /// </summary>
    public Guid? SystemCode
    {
        get; set;
    }

    /// <summary>
    /// Kapcsolat
    /// </summary>
    public ICollection<KnowledgeBasePostRelationEF> KnowledgeBasePostRelation
    {
        get; set;
    }
}
