/*
 * Holds a CI relation type, the parent and child CI types and CIs, and attribute values for the
 * rule action that updates a CI relation. Initialize loads the relation permits for RelationTypeId
 * and fills the parent and child type lists without duplicates. Those lists are JsonIgnore; only
 * ids, texts and Attributes are stored. ToJson copies each attribute's inner id outward before the
 * base writes JSON.
 */
using AutoMapper;

using Microsoft.AspNetCore.Components.Forms;

using Newtonsoft.Json;

using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public class UpdateCIRelationParamsVM : BaseRuleActionParamsVM, ICIRelationParamsVM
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
        public string ParentCI { get; set; }

        [Display(Name = "Child CI from issue")]
        public string ChildCI { get; set; }

        /// <summary>
        /// Created empty in the constructor so ToJson and Translate can loop over it; JSON may
        /// still replace it with null.
        /// </summary>
        public List<CIRelationAttributeParamsVM> Attributes { get; set; }

        /// <summary>
        /// JsonIgnore, so these lists hold only what Initialize added in this session.
        /// </summary>
        [JsonIgnore]
        public List<AssetCITypeVM> ParentCITypes { get; set; }
        [JsonIgnore]
        public List<AssetCITypeVM> ChildCITypes { get; set; }

        public override int ActionType { get { return 47; } }

        public override UpdateCIRelationParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<UpdateCIRelationParamsVM>(value);
        }
        public UpdateCIRelationParamsVM() : base()
        {
            ParentCITypes = new List<AssetCITypeVM>();
            ChildCITypes = new List<AssetCITypeVM>();
            Attributes = new List<CIRelationAttributeParamsVM>();
        }
        public override string ToJson()
        {
            // Every entry needs both Attribute and Attribute.Attribute set, or this loop throws
            // NullReferenceException.
            foreach( var a in Attributes)
            {
                // Makes the outer attribute's Id equal the selected inner attribute's Id, so the
                // stored JSON carries the chosen attribute's id.
                a.Attribute.Id = a.Attribute.Attribute.Id;
            }
            return base.ToJson();
        }
        public async Task Initialize(ApiContext apiContext, IMapper mapper, List<LanguageCode> avalaibleLanguages)
        {

            // RelationTypeId must be set first; a null value is sent as the default Guid.
            var lCIRelationPermit = await apiContext.CIRelationPermits.WithParentConfigurationItemType().WithChildConfigurationItemType().GetAllForCIRelationTypeAsync(RelationTypeId.GetValueOrDefault());

            // Adds only types whose Id is not already listed. Example: permits A→X, B→X and A→Y
            // give parents [A, B] and children [X, Y], and a second Initialize call adds nothing
            // new.
            lCIRelationPermit.Select(x => new AssetCITypeVM(x.ParentCIType, mapper, avalaibleLanguages)).ToList().ForEach(x =>
            {
                if (!ParentCITypes.Any(y => y.Id == x.Id))
                {
                    ParentCITypes.Add(x);
                }
            });
            lCIRelationPermit.Select(x => new AssetCITypeVM(x.ChildCIType, mapper, avalaibleLanguages)).ToList().ForEach(x =>
            {
                if (!ChildCITypes.Any(y => y.Id == x.Id))
                {
                    ChildCITypes.Add(x);
                }
            });



        }

        /// <summary>
        /// Translates attribute labels one at a time, in list order; a null list returns at once.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            if (Attributes == null)
                return;
            
            foreach (var attr in Attributes)
                await attr.Attribute?.Translate(translationService);
        }
    }
}
