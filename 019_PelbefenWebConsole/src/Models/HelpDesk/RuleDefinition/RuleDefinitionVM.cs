/*
 * Holds one rule definition for the modal built from the
 * RuleDefinitions/EditableRuleDefinitionView path. The three constructors cover a blank rule, a
 * new rule scoped to a module and optional business object, and a rule loaded from its DTO; the
 * first two start active. Loading from the DTO keeps the raw JSON sort strings in Sorting and
 * SecondSorting. It also splits each one into a field and a direction through the nested
 * SortingSerialized type.
 */
using Kendo.Mvc.UI.Fluent;
using Microsoft.Extensions.Localization;
using NCalc.Handlers;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory;
using Pelbefen.Web.Console.Models.Settings.Translation;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition
{
    public class RuleDefinitionVM : ModalContentVM, IPelbefenCloneable
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }

        [Display(Name = "Active")]
        public bool IsActive { get; set; }

        [Display(Name = "Agent")]
        public bool IsAgent { get; set; }

        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string Description { get; set; }

        public int? TriggeringEventCode { get; set; }

        /// <summary>
        /// The rule-definition grid resolves this id to an event name through its foreign-key
        /// column.
        /// </summary>
        [Display(Name = "Triggering event")]
        public Guid? TriggeringEventId { get; set; }

        [Display(Name = "Schedule")]
        public Guid? ScheduleId { get; set; }

        [Display(Name = "Sorting")]
        public string Sorting { get; set; }

        /// <summary>
        /// Filled only by the DTO constructor, and only when Sorting is non-empty; otherwise both
        /// stay null.
        /// </summary>
        public string SortAttrribute { get; set; }
        public string SortOrder { get; set; }

        [Display(Name = "Second sorting")]
        public string SecondSorting { get; set; }

        /// <summary>
        /// Split from SecondSorting the same way; null when SecondSorting is empty.
        /// </summary>
        public string SecondSortAttrribute { get; set; }
        public string SecondSortOrder { get; set; }

        /// <summary>
        /// Shown as the grid's position column.
        /// </summary>
        [Display(Name = "Position")]
        public int OrderIndex { get; set; }



        /// <summary>
        /// No constructor here sets ActionCount, so it stays 0 unless it is assigned after
        /// construction.
        /// </summary>
        [Display(Name = "Actions count")]
        public int ActionCount { get; set; }

        [Display(Name = "Starting rule")]
        public Guid? StartingConditionId { get; set; }

        /// <summary>
        /// Module and BusinessObject scope the rule the same way the grid scopes its data request.
        /// </summary>
        public int Module { get; set; }
        public int? BusinessObject { get; set; }

        /// <summary>
        /// No constructor here fills TriggeringEvent; only the event's code and id are copied from
        /// the DTO.
        /// </summary>
        public EventDefinitionVM TriggeringEvent { get; set; }

        public RuleDefinitionVM(int module, int? businessObject) : base("RuleDefinitions/EditableRuleDefinitionView")
        {
            IsActive = true;
            Module = module;
            BusinessObject = businessObject;
        }
        /// <summary>
        /// Lets the model binder create the object; it still defaults IsActive to true.
        /// </summary>
        public RuleDefinitionVM() : base("RuleDefinitions/EditableRuleDefinitionView") { IsActive = true; }

        public RuleDefinitionVM(RuleDefinitionDto r) : base("RuleDefinitions/EditableRuleDefinitionView")
        {
            Id = r.Id;
            Name = r.Name;
            IsActive = r.IsActive;
            IsAgent = r.IsAgent;
            Description = r.Description;
            TriggeringEventCode = r.TriggeringEventCode;
            TriggeringEventId = r.TriggeringEventId;
            ScheduleId = r.ScheduleId;
            OrderIndex = r.OrderIndex;
            StartingConditionId = r.StartingConditionId;
            Module = r.Module;
            BusinessObject = r.BusinessObject;

            Sorting = r.Sorting;
            // Example: a Sorting of {"field":"Name","dir":"asc"} gives SortAttrribute "Name" and
            // SortOrder "asc". Malformed JSON makes JsonConvert throw, so the whole DTO
            // constructor fails.
            if (string.IsNullOrEmpty(r.Sorting) == false)
            {
                var json = JsonConvert.DeserializeObject<SortingSerialized>(r.Sorting);
                SortAttrribute = json.field;
                SortOrder = json.dir;
            }

            SecondSorting = r.SecondSorting;
            if (string.IsNullOrEmpty(r.SecondSorting) == false)
            {
                var json = JsonConvert.DeserializeObject<SortingSerialized>(r.SecondSorting);
                SecondSortAttrribute = json.field;
                SecondSortOrder = json.dir;
            }



        }

        /// <summary>
        /// The shape of the stored sort JSON. The lower-case property names match its field and dir
        /// keys, and JsonConvert uses the parameterless constructor.
        /// </summary>
        public class SortingSerialized
        {
            public string field { get; set; }
            public string dir { get; set; }

            public SortingSerialized() { }

            public SortingSerialized(string field, string dir)
            {
                this.field = field;
                this.dir = dir;
            }
        }
    }
}
