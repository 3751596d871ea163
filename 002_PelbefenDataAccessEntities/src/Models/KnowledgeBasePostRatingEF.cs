using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class KnowledgeBasePostRatingEF : HorizonEntityBase
{
    /// <summary>
    /// Referencia elem azonosítója, akihez az adott elem ténylegesen tartozik
    /// </summary>
    public Guid? UserIdentityId
    {
        get; set;
    }

    /// <summary>
    /// Referencia objektum akihez az adott elem ténylegesen tartozik.
    /// </summary>
    public UserIdentityEF UserIdentity
    {
        get; set;
    }

    /// <summary>
    /// Referencia elem azonosítója, akihez az adott elem ténylegesen tartozik
    /// </summary>
    public Guid? KnowledgeBasePostId
    {
        get; set;
    }

    /// <summary>
    /// Referencia objektum akihez az adott elem ténylegesen tartozik.
    /// </summary>
    public KnowledgeBasePostEF KnowledgeBasePost
    {
        get; set;
    }

    /// <summary>
    /// Rate and IsLiked are both nullable, so one row can hold a rating, a like or dislike, or
    /// both. A null IsLiked means neither like nor dislike.
    /// </summary>
    public double? Rate
    {
        get; set;
    }

    public bool? IsLiked
    {
        get; set;
    }

    /// <summary>
    /// Kept separately from any creation date, which this row does not store.
    /// </summary>
    public DateTime? LastUpdatedDate
    {
        get; set;
    }
}
