/*
 * Settings bag for a user group select control: preselected group ids, a maximum count, and string
 * settings for the control's id, name, data, filter, handlers and templates. It has no logic.
 */
using Kendo.Mvc.UI;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.UserGroup
{
    public class UserGroupSelectControlVM
    {
        public List<Guid> UserGroupIds { get; set; }
        public string ControlId      { get; set; }
        public string ControlName        { get; set; }
        /// <summary>
        /// Defaults to 0 when not set.
        /// </summary>
        public int MaxCount { get; set; }
        public string DataFunctionName { get; set; }
        public string DataFilter       { get; set; }
        public string OnChangeFunctionName { get; set; }
        public string OnDataBoundFunction  { get; set; }
        public string TagTemplateId        { get; set; }
        public string ItemTemplateId       { get; set; }
    }
}
