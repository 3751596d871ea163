/*
 * Base for rule action parameter models that are shown in one shared modal. Subclasses add their
 * own fields and a fixed ActionType. ToJson and FromJson carry only members without JsonIgnore, so
 * identity, rule links and Module travel outside the JSON. Translate is an empty hook that
 * subclasses override to fill localized lists.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams
{
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class BaseRuleActionParamsVM : ModalContentVM
    {
        [JsonIgnore]
        public Guid? Id { get; set; }

        [JsonIgnore]
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [JsonIgnore]
        public string Type => GetType().ToString();

        [JsonIgnore]
        public Guid? RuleId { get; set; }

        [JsonIgnore]
        public Guid? ParenConditionId { get; set; }

        [JsonIgnore]
        public bool RunOnTrue { get; set; }

        [JsonIgnore]
        public int Module { get; set; }

        [JsonIgnore]
        public int? BusinessObject { get; set; }

        [JsonIgnore]
        public abstract int ActionType { get; }

        [Display(Name = "Is queuable")]
        public bool IsQueuable { get; set; }

        public BaseRuleActionParamsVM() : base("RuleActionDefinitions/EditableRuleActionDefinition")
        {
        }

        public virtual string ToJson() => JsonConvert.SerializeObject(this);

        /// <summary>
        /// Creates a new object of the receiver's runtime type. The receiver is unchanged, and
        /// JsonIgnore members on the result stay at their defaults.
        /// </summary>
        public virtual BaseRuleActionParamsVM FromJson(string value) => (BaseRuleActionParamsVM)JsonConvert.DeserializeObject(value, GetType());

        public virtual void Translate(IStringLocalizer localizer, ApiContext apiContext) { }
    }
}
