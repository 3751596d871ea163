/*
 * Holds eleven boolean switches. Nine select the issue roles in which the user grants access, and
 * two choose whether related parent or child issues are included. The whole set is persisted as
 * one JSON object: SubjectToJson writes Params, and AssignSubjectFromJson replaces it from a
 * stored string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class IssueWithUserDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {

        public class AccessParams
        {
            [Display(Name = "User as author")]
            public bool UserAsAuthor { get; set; }

            [Display(Name = "User as reporter")]
            public bool UserAsReporter { get; set; }

            [Display(Name = "User as assignee")]
            public bool UserAsAssignee { get; set; }

            [Display(Name = "User as observer")]
            public bool UserAsObserver { get; set; }

            [Display(Name = "User as acceptor")]
            public bool UserAsAcceptor { get; set; }

            [Display(Name = "User as action stage performer")]
            public bool UserAsActionStagePerformer { get; set; }

            [Display(Name = "User as workflow form filler")]
            public bool UserAsWorkflowFormFiller { get; set; }

            [Display(Name = "User as service recipient")]
            public bool UserAsServiceRecipient { get; set; }

            /// <summary>
            /// The Display name only changes the label. The JSON key stays "UserAsMentioned", so
            /// stored data depends on the property name, not on this text.
            /// </summary>
            [Display(Name = "User as mentioned in comment")]
            public bool UserAsMentioned { get; set; }

            /// <summary>
            /// This flag and IncludeChildIssues sit in the same object as the role flags, so they
            /// are serialized and restored together with them.
            /// </summary>
            [Display(Name = "Include parent issues")]
            public bool IncludeParentIssues { get; set; }

            [Display(Name = "Include child issues")]
            public bool IncludeChildIssues { get; set; }


        }
        public AccessParams Params { get; set; } = new AccessParams();

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.IssueWithUserDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Any flag missing from the JSON comes back false, because the deserializer builds a
            // new AccessParams whose booleans default to false. Previously set values are not
            // kept.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
