/*
 * Defines a post status with an old plain name, a translated name, an optional enum code and a
 * sort index; posts refer back to it through KnowledgeBasePosts.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.Models.Translations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public partial class KnowledgeBasePostStatusEF : HorizonEntityBase
{
    /// <summary>
    /// Megnevezés
    /// </summary>
    public string? NameOld { get; set; }

    /// <summary>
    /// Megnevezés
    /// </summary>
    public TranslationEF? Name { get; set; }

    public Guid? NameId { get; set; }

    /// <summary>
    /// This uses the same enum type as KnowledgeBasePostEF.Status and is nullable, so a status row
    /// may carry no code.
    /// </summary>
    public EKnowledgeBasePostStatus? SystemStatusCode { get; set; }

    /// <summary>
    /// Sorrend
    /// </summary>
    public int? OrderIndex { get; set; }

    public ICollection<KnowledgeBasePostEF> KnowledgeBasePosts { get; set; }
}
