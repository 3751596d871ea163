/*
 * Holds the settings of a rule action that removes a relation between configuration items: the
 * relation type, the parent and child CI types, the selected CI ids, CI references taken from the
 * issue, and relation attributes. The settings round-trip through JSON via FromJson. The two CI
 * type lists are JSON-ignored, and Initialize fills them from the permits of the chosen relation
 * type. Translate then lets each attribute localize itself.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Services;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class RemoveCIRelationParamsVM : BaseRuleActionParamsVM, ICIRelationParamsVM
{
    [Display(Name = "Relation type")]
    public Guid? RelationTypeId { get; set; }
    [Display(Name = "Parent CI")]
    public Guid? ParentCITypeId { get; set; }
    [Display(Name = "Child CI")]
    public Guid? ChildCITypeId { get; set; }
    [Display(Name = "Selected parent CI")]
    public Guid? ParentCIId { get; set; }
    [Display(Name = "Selected child CI")]
    public Guid? ChildCIId { get; set; }
    [Display(Name = "Parent CI from issue")]
    public string? ParentCI { get; set; }
    [Display(Name = "Child CI from issue")]
    public string? ChildCI { get; set; }
    /// <summary>
    /// These lists serve only the form. After FromJson they hold just the empty lists the
    /// constructor made, until Initialize runs.
    /// </summary>
    [JsonIgnore]
    public List<AssetCITypeVM> ParentCITypes { get; set; }
    [JsonIgnore]
    public List<AssetCITypeVM> ChildCITypes { get; set; }

    public override int ActionType => (int)RuleActionTypeEnum.RemoveCIRelation;

    public List<CIRelationAttributeParamsVM> Attributes { get; set; }

    /// <summary>
    /// The covariant return type lets callers get the concrete type without a cast.
    /// </summary>
    public override RemoveCIRelationParamsVM FromJson(string value) => JsonConvert.DeserializeObject<RemoveCIRelationParamsVM>(value);

    public RemoveCIRelationParamsVM()
    {
        this.ParentCITypes = new List<AssetCITypeVM>();
        this.ChildCITypes = new List<AssetCITypeVM>();

        this.Attributes = new List<CIRelationAttributeParamsVM>();
    }

    public async Task Initialize(ApiContext apiContext, IMapper mapper, List<LanguageCode> avalaibleLanguages)
    {

        var permit = await apiContext.CIRelationPermits
                        .WithParentConfigurationItemType()
                        .WithChildConfigurationItemType()
                        .GetAllForCIRelationTypeAsync(RelationTypeId ?? Guid.Empty);

        // Each permit adds its parent type only if that Id is not listed yet. Permits A→B and A→C
        // therefore give parents [A] and children [B, C].
        permit.Select(x => new AssetCITypeVM(x.ParentCIType, mapper, avalaibleLanguages)).ToList().ForEach(x =>
        {
            if (!this.ParentCITypes.Any(y => y.Id == x.Id))
            {
                this.ParentCITypes.Add(x);
            }
        });

        permit.Select(x => new AssetCITypeVM(x.ChildCIType, mapper, avalaibleLanguages)).ToList().ForEach(x =>
        {
            if (!this.ChildCITypes.Any(y => y.Id == x.Id))
            {
                this.ChildCITypes.Add(x);
            }
        });
    }

    public async Task Translate(TranslationService translationService)
    {
        // A null list, which JSON can produce, is skipped. Attributes are translated one after
        // another, each awaited in turn.
        if (Attributes == null) return;
        foreach (var attribute in Attributes)
        {
            if (attribute.Attribute != null)
                await attribute.Attribute.Translate(translationService);
        }
    }
}
