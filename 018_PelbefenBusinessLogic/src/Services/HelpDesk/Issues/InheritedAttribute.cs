/*
 * Plain mutable data holder pairing a Guid with a default string value.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues
{
    public class InheritedAttribute
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Stays null unless assigned.
        /// </summary>
        public String DefaultValue { get; set; }
    }
}
