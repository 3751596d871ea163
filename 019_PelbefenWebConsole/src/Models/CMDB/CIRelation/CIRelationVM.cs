/*
 * Form model for creating or editing one CI relation. The three ids are the required inputs, while
 * the nested items and relation names are filled from a CIRelationDto for display. Names are taken
 * in the language given by languageCode, and the display properties fall back to empty text when
 * an item is missing.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation;

public class CIRelationVM
{
    public Guid? Id { get; set; }

    /// <summary>
    /// Because the id is nullable, an unset value stays null and fails Required.
    /// </summary>
    [Required(ErrorMessage = "Configuration item is required.")]
    public Guid? ParentCIId { get; set; }
    public ConfigurationItemVM? ParentCI { get; set; }

    [Required(ErrorMessage = "Configuration item is required.")]
    public Guid? ChildCIId { get; set; }
    public ConfigurationItemVM? ChildCI { get; set; }

    [Required(ErrorMessage = "Relation type is required.")]
    public Guid? CIRelationTypeId { get; set; }

    [Display(Name = "Relation")]
    public string CIRelationName { get; set; }
    public string CIRelationInverseName { get; set; }
    public CIRelationVM()
    {
    }

    /// <summary>
    /// Presets the parent and leaves the child and relation type unset.
    /// </summary>
    public CIRelationVM(Guid parentCIId)
    {
        ParentCIId = parentCIId;
    }

    /// <summary>
    /// Each id is null when its nested object is null. The relation names use the relation type's
    /// text for languageCode.
    /// </summary>
    public CIRelationVM(CIRelationDto relation, IMapper mapper, LanguageCode languageCode)
    {
        Id = relation.Id;
        ParentCIId = relation.ParentCI?.Id;
        ParentCI = mapper.Map<ConfigurationItemVM>(relation.ParentCI);
        ChildCIId = relation.ChildCI?.Id;
        ChildCI = mapper.Map<ConfigurationItemVM>(relation.ChildCI);
        CIRelationTypeId = relation.RelationType?.Id;
        CIRelationName = relation.RelationType?.Name.GetText(languageCode);
        CIRelationInverseName = relation.RelationType?.InverseName.GetText(languageCode);
    }

    /// <summary>
    /// Parent "Srv1", relation "hosts" and child "App1" give "Srv1 -&gt; hosts -&gt; App1"; a
    /// missing part leaves an empty gap between the arrows.
    /// </summary>
    [Display(Name = "Relation")]
    public string RelationDisplayName => $"{ParentCI?.Name} -> {CIRelationName} -> {ChildCI?.Name}";
    [Display(Name = "Configuration item")]
    public string ParentDisplayName => ParentCI?.Name ?? "";
    [Display(Name = "Configuration item")]
    public string ChildDisplayName => ChildCI?.Name ?? "";
}
