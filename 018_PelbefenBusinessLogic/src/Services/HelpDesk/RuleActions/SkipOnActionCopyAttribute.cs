using System;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Marks a rule action parameter that holds per-invocation data and is not carried over when the action is copied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SkipOnActionCopyAttribute : Attribute
    {
    }
}
