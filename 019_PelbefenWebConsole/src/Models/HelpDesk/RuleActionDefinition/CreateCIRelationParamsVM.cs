/*
 * Holds the settings of a rule action that creates a relation between configuration items, and
 * turns them to and from JSON with Newtonsoft. The view reads RelationTypeId and then calls
 * Initialize. Initialize loads the relation permits for that type and builds the ParentCITypes and
 * ChildCITypes choice lists, which are left out of the JSON. ToJson copies a nested id on each
 * attribute before it serializes, and Translate passes the translation service on to each
 * attribute.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;
using Pelbefen.Web.Console.Services;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class CreateCIRelationParamsVM : BaseRuleActionParamsVM, ICIRelationParamsVM
    {
        public override int ActionType => (int)RuleActionTypeEnum.CreateCIRelation;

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

        public List<CIRelationAttributeParamsVM> Attributes { get; set; }

        [JsonIgnore]
        public List<AssetCITypeVM> ParentCITypes { get; set; }

        [JsonIgnore]
        public List<AssetCITypeVM> ChildCITypes { get; set; }

        public override CreateCIRelationParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<CreateCIRelationParamsVM>(value);
        }

        public override string ToJson()
        {
            // Each entry's Attribute.Id is overwritten with the id of its inner Attribute, so the
            // serialized JSON carries that inner id. Attributes, each entry's Attribute and its
            // inner Attribute must all be non-null, or this throws.
            foreach (var attribute in Attributes)
                attribute.Attribute.Id = attribute.Attribute.Attribute.Id;

            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// All three lists start empty so that Initialize and ToJson can use them at once. A JSON
        /// value of null for Attributes still replaces the list, which is why Translate checks for
        /// null.
        /// </summary>
        public CreateCIRelationParamsVM() : base()
        {
            this.ParentCITypes = new List<AssetCITypeVM>();
            this.ChildCITypes = new List<AssetCITypeVM>();
            this.Attributes = new List<CIRelationAttributeParamsVM>();
        }

        public async Task Initialize(ApiContext apiContext, IMapper mapper, List<LanguageCode> avalaibleLanguages)
        {
            // When no relation type is chosen, Guid.Empty is sent instead of null.
            var permits = await apiContext.CIRelationPermits.WithParentConfigurationItemType().WithChildConfigurationItemType().GetAllForCIRelationTypeAsync(this.RelationTypeId ?? Guid.Empty);

            // Duplicates by Id are dropped and the first one is kept. Permits A→B and A→C give
            // parents [A] and children [B, C]. Entries already in the lists stay, so a second call
            // adds no repeats.
            permits.Select(x => new AssetCITypeVM(x.ParentCIType, mapper, avalaibleLanguages)).ToList().ForEach(x =>
            {
                if (!this.ParentCITypes.Any(y => y.Id == x.Id))
                {
                    this.ParentCITypes.Add(x);
                }
            });

            permits.Select(x => new AssetCITypeVM(x.ChildCIType, mapper, avalaibleLanguages)).ToList().ForEach(x =>
            {
                if (!this.ChildCITypes.Any(y => y.Id == x.Id))
                {
                    this.ChildCITypes.Add(x);
                }
            });
        }

        public async Task Translate(TranslationService translationService)
        {
            // A null list or an entry with a null Attribute is skipped rather than thrown on. The
            // entries are translated one after another, each awaited in turn.
            if (this.Attributes == null)
                return;
            foreach (var attribue in this.Attributes)
            {
                if (attribue.Attribute != null)
                    await attribue.Attribute.Translate(translationService);
            }
        }
    }
}
