/*
 * Holds one knowledge base post: its parent post, authors, texts, status, dates, access groups,
 * relations, tags, markings and counters. Title, summary and body each appear twice, once as a
 * plain string ending in Old and once as a TranslationEF object paired with a nullable Guid id.
 * The class has no logic, and the empty constructor initialises nothing, so every collection stays
 * null until it is assigned.
 */
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using Pelbefen.DataAccess.Entities.Models.Tags;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

public partial class KnowledgeBasePostEF : HorizonEntityBase
{
    public KnowledgeBasePostEF() 
    {

    }

    /// <summary>
    /// ParentId and Parent refer to another KnowledgeBasePostEF, so posts can nest under one
    /// another.
    /// </summary>
    public Guid? ParentId
    {
        get; set;
    }

    public KnowledgeBasePostEF Parent 
    { 
        get; set; 
    }

    /// <summary>
    /// AuthorId and LastAuthorId pair with the Author and LastAuthor person objects declared
    /// further down.
    /// </summary>
    public Guid? AuthorId
    {
        get; set;
    }

    public Guid? LastAuthorId
    {
        get; set;
    }

    /// <summary>
    /// Mutálhatósági jelző
    /// </summary>
    public bool System
    {
        get; set;
    }

    /// <summary>
    /// Version
    /// </summary>
    public string Version
    {
        get; set;
    }

    /// <summary>
    /// Number
    /// </summary>
    public string Number
    {
        get; set;
    }

    /// <summary>
    /// Cím ORIGINAL
    /// </summary>
    public string TitleOld
    {
        get; set;
    }
    /// <summary>
    /// Cím
    /// </summary>
    public TranslationEF Title
    {
        get; set;
    }

    public Guid? TitleId
    {
        get; set;
    }

    /// <summary>
    /// Összegzés ORIGINAL
    /// </summary>
    public string SummaryOld
    {
        get; set;
    }
    /// <summary>
    /// Összegzés
    /// </summary>
    public TranslationEF Summary
    {
        get; set;
    }


    public Guid? SummaryId
    {
        get; set;
    }

    /// <summary>
    /// Content ORIGINAL
    /// </summary>
    public string BodyOld
    {
        get; set;
    }

    public TranslationEF? Body
    {
        get; set;
    }

    public Guid? BodyId
    {
        get; set;
    }


    /// <summary>
    /// Status holds the enum code directly, while PostStatus and PostStatusId refer to a status
    /// record whose SystemStatusCode uses the same enum type.
    /// </summary>
    public EKnowledgeBasePostStatus? Status
    {
        get; set;
    }

    /// <summary>
    /// All of these dates are nullable, so any date that is never set stays null.
    /// </summary>
    public DateTime? CreatedDate
    {
        get; set;
    }

    public DateTime? UpdatedDate
    {
        get; set;
    }

    public DateTime? PublishDate
    {
        get; set;
    }

    public DateTime? ExpirationDate
    {
        get; set;
    }

    public DateTime? ArchiveDate
    {
        get; set;
    }

    public DateTime? DeletedDate
    {
        get; set;
    }

    public KnowledgeBasePostType Type
    {
        get; set;
    }

    public PersonEF Author
    { get; set; }

    public PersonEF LastAuthor
    {
        get; set;
    }

    public virtual KnowledgeBasePostStatusEF PostStatus
    {
        get; set;
    }
    public virtual Guid? PostStatusId
    {
        get; set;
    }

    /// <summary>
    /// Unlike the Tags and KnowledgeBasePostMarking collections, these two are declared as List.
    /// </summary>
    public List<KnowledgeBasePostUserConditionalGroupEF> EligibleUserConditionalGroups
    {
        get; set;
    }

    public List<KnowledgeBasePostRelationEF> KnowledgeBasePostRelation { get; set; }

    public virtual ICollection<KnowledgeBasePostTagEF> Tags
    {
        get; set;
    }

    public virtual ICollection<KnowledgeBasePostMarkingEF> KnowledgeBasePostMarking
    {
        get; set;
    }

    /// <summary>
    /// These counters and the rating average are plain stored values; nothing in this class
    /// recalculates them from rating or marking rows.
    /// </summary>
    public int SolutionCount { get; set; }

    public double RatingAverage { get; set; }

    public int RatingCount { get; set; }

    public int ViewsCount { get; set; }

    public int LikeCount { get; set; }

    public int DislikeCount { get; set; }

    public DateTime? LastReviewDate { get; set; }

    /// <summary>
    /// Next Review Date
    /// Informs the readers and editors when the knowledge article should be reviewed, particularly for contents that can expire or relate to regulations, technical workflows, tools, procedures, etc.
    /// </summary>
    public DateTime? NextReviewDate { get; set; }
}
