/*
 * Pairs an attribute Id with the DefaultValue an action applies for it.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition
{
    public class InheritedAttribute
    {
        public Guid Id { get; set; }
        public string DefaultValue { get; set; }
    }
}
