using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;

/// <summary>
/// Creates a category. The name and description must already exist as translations, because their
/// keys are required.
/// </summary>
public class CreateServiceCategoryCommand : CreateCommand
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
    /// Leave null to create a category at the top of the tree.
    /// </summary>
    public Guid? ParentId { get; set; }
    /// <summary>
    /// ID of the file that represents the icon of Service Category.
    /// </summary>
    public Guid? IconFileResourceId { get; set; }

    /// <summary>
    /// The string of special information about to the service category
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}")]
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
    /// Order in the list.
    /// </summary>
    public int? OrderIndex { get; set; }

    /// <summary>
    /// Externam text key/code for mapping
    /// </summary>
    public string? ExternalKey { get; set; }
}
