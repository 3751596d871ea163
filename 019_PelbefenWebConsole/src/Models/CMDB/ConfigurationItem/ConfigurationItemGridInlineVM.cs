/*
 * Row model for the inline configuration-item grid, copied from a ConfigurationItemGridInlineDto,
 * with display labels on the shown columns. The DTO constructor keeps VInfrastructureElement and
 * Asset non-null even when the DTO lacks them. Translate later replaces each entry of Values with
 * its translation through TranslationService.
 */
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Virtualization;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class ConfigurationItemGridInlineVM : IStyled, IIdentifiable<Guid>, ITranslatable
{
    /// <summary>
    /// Defaults to an empty element; the DTO constructor replaces it only when the DTO carries one.
    /// </summary>
    public VInfrastructureElementVM VInfrastructureElement { get; set; } = new VInfrastructureElementVM();

    /// <summary>
    /// The parameterless constructor starts with an empty Values dictionary and an empty asset;
    /// Relations stays null.
    /// </summary>
    public ConfigurationItemGridInlineVM()
    {
        Values = [];
        Asset = new AssetGridInlineVM();
    }

    public ConfigurationItemGridInlineVM(ConfigurationItemGridInlineDto dto)
    {
        Id = dto.Id;
        // CITypeId receives the type's name, not an id, which matches its "CI type" display label.
        CITypeId = dto.CITypeName;
        CITypeIconFileResourceId = dto.CITypeIconFileResourceId;
        CITypeIcon = dto.CITypeIcon;
        Name = dto.Name;
        Description = dto.Description;
        AssetName = dto.AssetName;
        PerosnFullName = dto.PersonFullName;
        DocumentName = dto.DocumentName;
        OrganizationName = dto.OrganizationName;
        OrganizationalStructuresFormatted = dto.OrganizationalStructuresFormatted;
        OrganizationalStructureFullPathName = dto.OrganizationalStructureFullPathName;
        LocationStructureName = dto.LocationStructure;
        LocationStructureFullPathName = dto.LocationStructureFullPathName;
        Disabled = dto.Disabled;
        RelationsFormatted = dto.RelationsFormatted;

        if (dto.VInfrastructureElement != null)
        {
            VInfrastructureElement = new VInfrastructureElementVM(dto.VInfrastructureElement);
        }

        // Values and Relations reference the DTO's own dictionaries, so Translate's in-place
        // changes are visible through the DTO too; a null Values stays null here.
        Values = dto.Values;
        Relations = dto.Relations;
        DeploymentDate = dto.DeploymentDate;
        // Asset is never null after construction: an empty AssetGridInlineVM is used when the DTO
        // has none.
        Asset = dto.Asset != null ? new AssetGridInlineVM(dto.Asset) : new AssetGridInlineVM();
    }

    [Display(Name = "CI type")]
    public string CITypeId { get; set; }
    public Guid? CITypeIconFileResourceId { get; set; }
    public string CITypeIcon { get; set; }
    [Display(Name = "Name")]
    public string Name { get; set; }
    [Display(Name = "Description")]
    public string Description { get; set; }
    [Display(Name = "Asset")]
    public string AssetName { get; set; }
    public AssetGridInlineVM Asset { get; set; }
    [Display(Name = "Person")]
    public string PerosnFullName { get; set; }
    [Display(Name = "Document")]
    public string DocumentName { get; set; }
    [Display(Name = "Organization")]
    public string OrganizationName { get; set; }
    [Display(Name = "Organizational structure")]
    public string OrganizationalStructuresFormatted { get; set; }
    [Display(Name = "Organizational structure - full path")]
    public string OrganizationalStructureFullPathName { get; set; }
    [Display(Name = "Location structure")]
    public string LocationStructureName { get; set; }
    [Display(Name = "Location structure - full path")]
    public string LocationStructureFullPathName { get; set; }
    [Display(Name = "Disabled")]
    public bool Disabled { get; set; }
    /// <summary>
    /// Derived only from Disabled; there is no setter.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return !Disabled;
        }
    }
    [Display(Name = "DeploymentDate")]
    public DateTime? DeploymentDate { get; set; }
    [Display(Name = "Relations")]
    public string? RelationsFormatted { get; set; }
    public Guid Id { get; set; }
    public Dictionary<string, string> Values { get; set; }
    public Dictionary<string, string> Relations { get; set; }
    /// <summary>
    /// Neither constructor sets Styles, so it is null until assigned.
    /// </summary>
    public List<string> Styles { get; set; }

    /// <summary>
    /// Translates one value at a time, awaiting each before the next; the keys stay the same and
    /// only the values change. A null Values returns at once, and an empty one does nothing.
    /// </summary>
    public async Task Translate(TranslationService translationService)
    {
        if (Values == null)
        {
            return;
        }

        foreach (var item in Values)
        {
            Values[item.Key] = await translationService.Translate(item.Value);
        }
    }
}
