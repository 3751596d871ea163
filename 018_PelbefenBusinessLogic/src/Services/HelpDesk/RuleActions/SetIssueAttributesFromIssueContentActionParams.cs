/*
 * Describes the parameters for an action that fills issue attributes from issue text. Flags choose
 * which texts are read: the subject, the description and the last comment. Each attribute pair
 * names a target attribute and either a single pattern or a begin and end pattern.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetIssueAttributeFromIssueContentPair
    {
        public Guid? IssueAttributeId { get; set; }

        //reference to subject/description/comment, based on the target
        public string ValuePattern { get; set; }
        public string ValueBeginPattern { get; set; }
        public string ValueEndPattern { get; set; }
        /// <summary>
        /// Defaults to false, choosing between ValuePattern and the begin and end pair.
        /// </summary>
        public bool UseRange { get; set; } = false;
    }

    public class SetIssueAttributesFromIssueContentActionParams
    {

        public List<SetIssueAttributeFromIssueContentPair> Attributes { get; set; }
        /// <summary>
        /// These three flags select which issue texts the patterns are applied to.
        /// </summary>
        public bool Subject { get; set; }
        public bool Description { get; set; }
        public bool LastComment { get; set; }
    }
}
