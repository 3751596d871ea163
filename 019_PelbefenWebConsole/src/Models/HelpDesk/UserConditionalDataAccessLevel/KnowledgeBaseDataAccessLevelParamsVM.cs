/*
 * Carries the knowledge-base access settings: "all" flags for bases and categories, allowed id
 * lists for each, and a flag about eligible user conditional groups. SubjectToJson serializes
 * them, and AssignSubjectFromJson replaces Params from stored JSON and returns this instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class KnowledgeBaseDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "All knowledge base")]
            public bool AnyKnowledgeBase { get; set; }

            [Display(Name = "All knowledge base categories")]
            public bool AllKnowledgeBaseCategory { get; set; }

            [Display(Name = "Granted knowledge base")]
            public List<Guid?> AllowedKnowledgeBaseIds { get; set; } = new List<Guid?>();

            [Display(Name = "Granted knowledge base categories")]
            public List<Guid?> AllowedKnowledgeBaseCategoryIds { get; set; }

            [Display(Name = "Ignore eligible user conditional groups")]
            public bool IgnoreEligibleUserConditionalGroups { get; set; }
        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.KnowledgeBaseDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
