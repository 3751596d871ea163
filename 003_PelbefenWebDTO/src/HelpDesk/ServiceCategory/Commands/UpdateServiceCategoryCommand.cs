using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;

/// <summary>
/// Updates a category. Unlike the create command it can also set the issue type and the connected
/// lists.
/// </summary>
public class UpdateServiceCategoryCommand : UpdateCommand
{
    /// <summary>
    /// The display name of the service category.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? NameId { get; set; }

    /// <summary>
    /// The display name of the service category.
    /// </summary>
    public TranslationDto? Name { get; set; }

    /// <summary>
    /// Changing this moves the category, and its subtree, to a different place in the tree.
    /// </summary>
    public Guid? ParentId { get; set; }
    /// <summary>
    /// ID of the file that represents the icon of Service Category.
    /// </summary>
    public Guid? IconFileResourceId { get; set; }

    /// <summary>
    /// The string of special information about to the service category
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    public Guid? DescriptionId { get; set; }

    /// <summary>
    /// The description of the service category.
    /// </summary>
    public TranslationDto? Description { get; set; }

    /// <summary>
    /// Style name for icon for tags
    /// </summary>
    public string? Icon { get; set; }

    /// <summary>
    /// If this field is not empty, then Issues of specified type can be linked to this Service category.
    /// </summary>
    public Guid? IssueTypeId { get; set; }

    /// <summary>
    /// Order in the list.
    /// </summary>
    public int? OrderIndex { get; set; }

    /// <summary>
    /// Externam text key/code for mapping
    /// </summary>
    public string? ExternalKey { get; set; }

    /// <summary>
    /// Knowledge bases to connect to the category. Null is permitted here, unlike the two custom
    /// lists below.
    /// </summary>
    public List<Guid>? ConnectedKnowledgeBaseIds { get; set; }

    public List<Guid>? ConnectedKnowledgeBaseCategoryIds { get; set; }
    /// <summary>
    /// Not nullable and never initialised, so a request that omits this list leaves it null despite
    /// the declared type.
    /// </summary>
    public List<Guid> CustomPriorityIds { get; set; }

    /// <summary>
    /// Same as CustomPriorityIds: non-null by declaration, but null when missing from the request.
    /// </summary>
    public List<Guid> CustomStatusIds { get; set; }
}
