using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{    
    /// <summary>
    /// Parameters for issue last comment condition
    /// Contains all necessary data to evaluate the condition
    /// </summary>
    public class IssueLastCommentConditionParams : ConditionParams
    {
        /// <summary>
        /// Searched phrase
        /// </summary>
        public string SearchedPhrase { get; set; }

        /// <summary>
        /// If true, the seached values are separated by semicolons (;)
        /// </summary>
        public bool ValuesSeparatedSemicolons { get; set; }

        /// <summary>
        /// Initializes a new instance of IssueLastCommentConditionParams class
        /// </summary>
        public IssueLastCommentConditionParams() : base() 
        {
        }

        /// <summary>
        /// Initializes a new instance of IssueLastCommentConditionParams class from base condition params
        /// Deserializes the RightOperandValue JSON to extract SearchedPhrase
        /// </summary>
        /// <param name="c">Base condition parameters</param>
        public IssueLastCommentConditionParams(ConditionParams c) : base(c)
        {
            // RightOperandValue holds JSON shaped like this class; a null result makes the next
            // lines throw.
            var x = Newtonsoft.Json.JsonConvert.DeserializeObject<IssueLastCommentConditionParams>(c.RightOperandValue);

            // SearchedPhrase stays null when the JSON has no such field.
            this.SearchedPhrase = x.SearchedPhrase;
            // A missing field deserializes to false, so the phrase is taken whole unless the JSON
            // sets it.
            this.ValuesSeparatedSemicolons = x.ValuesSeparatedSemicolons;
        }
    }
}
