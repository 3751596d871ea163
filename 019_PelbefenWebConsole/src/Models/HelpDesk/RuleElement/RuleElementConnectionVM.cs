/*
 * Describes one connection between two rule elements as strings: both endpoint ids, an id derived
 * from them and a display label.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleElement
{
    public class RuleElementConnectionVM
    {
        public RuleElementConnectionVM()
        { }
        /// <summary>
        /// Id joins the two guid strings with an underscore, "from_to". Two connections between the
        /// same pair in the same direction therefore get the same Id.
        /// </summary>
        public RuleElementConnectionVM(Guid fromId, Guid toId, string name)
        {
            From = fromId.ToString();
            To = toId.ToString();
            Id = From + "_" + To;
            Label = name;
        }
        public string Id
        {
            get; set;
        }
        public string From
        {
            get; set;
        }
        public string To
        {
            get; set;
        }
        public string Label
        {
            get; set;
        }
        /// <summary>
        /// Not set by either constructor, so it is null until assigned.
        /// </summary>
        public int? OrderIndex { get; set; }
    }
}
