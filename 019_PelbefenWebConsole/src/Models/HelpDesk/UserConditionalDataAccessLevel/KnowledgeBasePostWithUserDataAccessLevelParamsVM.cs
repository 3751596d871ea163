/*
 * Holds four flags for the roles in which a user grants access to a knowledge-base article:
 * author, contributor, reviewer and editor. AssignSubjectFromJson replaces Params from stored
 * JSON, and SubjectToJson writes it back.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class KnowledgeBasePostWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public class AccessParams
        {
            [Display(Name = "User as author")]
            public bool UserAsAuthor { get; set; }

            [Display(Name = "User as contributor")]
            public bool UserAsContributor { get; set; }

            [Display(Name = "User as reviewer")]
            public bool UserAsReviewer { get; set; }

            [Display(Name = "User as editor")]
            public bool UserAsEditor { get; set; }


        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.KnowledgeBasePostWithUserDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Deserializing the JSON literal null sets Params to null. A later SubjectToJson call
            // then returns "null" rather than an object.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
