/*
 * Field metadata as deserialized, including whether the field is required and which operations it
 * supports.
 */
namespace Pelbefen.BusinessLogic.Services.Jira.Models.Meta
{

    public class JiraField
    {

        public bool Required { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public string AutoCompleteUrl { get; set; }
        public bool HasDefaultValue { get; set; }
        public List<string> Operations { get; set; }
        public string FieldId { get; set; }
        /// <summary>
        /// Typed as object, so any JSON shape is accepted and interpreting it is left to the
        /// caller.
        /// </summary>
        public object DefaultValue { get; set; }
    }



}
