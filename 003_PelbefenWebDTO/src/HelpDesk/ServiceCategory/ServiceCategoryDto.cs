using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory;

/// <summary>
/// Read model of a service category. It carries both the translation keys (NameId, DescriptionId)
/// and the resolved texts, so a client can either display or edit.
/// </summary>
public class ServiceCategoryDto : BaseDto
{
    /// <summary>
    /// The unique guid identifier for the service category
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Name already resolved into the current language; it sits alongside the NameId key and the
    /// full Name translation.
    /// </summary>
    public string? NameTranslated { get; set; }

    public Guid? NameId { get; set; }

    public TranslationDto? Name { get; set; }

    public string? DescriptionTranslated { get; set; }

    /// <summary>
    /// Translated path through the parent categories, the counterpart of FullPathName.
    /// </summary>
    public string? FullPathNameTranslated { get; set; }

    public Guid? DescriptionId { get; set; }

    public TranslationDto? Description { get; set; }

    /// <summary>
    /// Untranslated path through the parent categories, the form that
    /// GetServiceCategoryIdByFullPathQuery takes as input.
    /// </summary>
    public string? FullPathName { get; set; }

    /// <summary>
    /// Visualization icon for tags
    /// </summary>
    public string? Icon { get; set; }

    /// <summary>
    /// ID of the file that represents the icon of Service Category.
    /// </summary>
    public Guid? IconFileResourceId { get; set; }

    /// <summary>
    /// Null for a category at the top of the tree; otherwise the category directly above this one.
    /// </summary>
    public Guid? ParentId { get; set; }

    /// <summary>
    /// If this field is not empty, then Issues of specified type can be linked to this Service category.
    /// </summary>
    public Guid? IssueTypeId { get; set; }
    /// <summary>
    /// Filled only when the related issue type is loaded; it can be null even when IssueTypeId is
    /// set.
    /// </summary>
    public IssueTypeDto? IssueType { get; set; }

    /// <summary>
    /// Order in the list.
    /// </summary>
    public int? OrderIndex { get; set; }

    /// <summary>
    /// True when at least one category has this one as its parent; a tree view can use it to decide
    /// whether to offer expansion.
    /// </summary>
    public bool HasChilderen { get; set; }

    /// <summary>
    /// Indicates the code of the system category. Used for CI kind <see cref="CMDB.CIType.System"/>
    /// </summary>
    public Guid? SystemCategoryCode { get; set; }

    /// <summary>
    /// Extended field for mapping service cagetory
    /// </summary>
    public string? ExternalKey { get; set; }

    /// <summary>
    /// Null means the relations were not loaded, which is not the same as an empty list.
    /// </summary>
    public List<IssueCategoryRelationDto>? Relations { get; set; }
}
