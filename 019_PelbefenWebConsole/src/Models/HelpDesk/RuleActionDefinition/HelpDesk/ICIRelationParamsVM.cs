/*
 * Describes the parameters of a rule action on a relation between two CIs: the relation type, the
 * CI type on each side, and each side's CI given either as a picked Guid or as a string. It also
 * carries attribute parameters and candidate parent and child CI type lists. Initialize and
 * Translate are both asynchronous and take the API context, mapper, language list and
 * TranslationService they work with.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Agent;
using Pelbefen.Web.Console.Models.CMDB.AssetCIType;
using Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.RuleElement;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.Console.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk
{
    public interface ICIRelationParamsVM
    {
        [Display(Name = "Relation type")]
        public Guid? RelationTypeId { get; set; }
        [Display(Name = "Parent CI")]
        public Guid? ParentCITypeId { get; set; }
        [Display(Name = "Child CI")]
        public Guid? ChildCITypeId { get; set; }
        /// <summary>
        /// Each side can be given twice, as a Guid id here and as a string below; the interface
        /// itself does not say which one wins.
        /// </summary>
        [Display(Name = "Selected parent CI")]
        public Guid? ParentCIId { get; set; }
        [Display(Name = "Selected child CI")]
        public Guid? ChildCIId { get; set; }
        [Display(Name = "Parent CI from issue")]
        public string ParentCI { get; set; }
        [Display(Name = "Child CI from issue")]
        public string ChildCI { get; set; }
        public List<CIRelationAttributeParamsVM> Attributes { get; set; }
        public List<AssetCITypeVM> ParentCITypes { get; set; }
        public List<AssetCITypeVM> ChildCITypes { get; set; }

        Task Initialize(ApiContext apiContext, IMapper mapper, List<LanguageCode> avalaibleLanguages);

        public Task Translate(TranslationService translationService);
    }
}
