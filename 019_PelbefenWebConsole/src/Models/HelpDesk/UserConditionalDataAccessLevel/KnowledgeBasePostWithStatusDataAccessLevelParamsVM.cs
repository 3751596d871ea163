/*
 * Stores which knowledge-base article statuses are accessible, either through an "any status" flag
 * or through an explicit list of EKnowledgeBasePostStatus values. The settings round-trip through
 * JSON via SubjectToJson and AssignSubjectFromJson.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class KnowledgeBasePostWithStatusDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "Any knowledge base article status")]
            public bool AnyKnowledgeBaseStatus { get; set; }

            [Display(Name = "Knowledge base article statuses")]
            public List<EKnowledgeBasePostStatus> AllowedKnowledgeBaseStatuses { get; set; } = new List<EKnowledgeBasePostStatus>();

        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.KnowledgeBasePostWithStatusDataAccessLevel;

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
