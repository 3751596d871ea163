/*
 * Configures the action that imports person absences from a file: an absence type, a file path,
 * header and overwrite flags, and field mappings. The constructor builds a fixed list of five
 * target attributes for the mapping form. That list is JsonIgnore and has a private setter, so it
 * is never stored, and each construction, deserialization included, rebuilds it.
 */
using Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.UserManagement
{
    public class ImportPersonAbsencesParamsVM : BaseRuleActionParamsVM
    {
        /// <summary>
        /// Plain Guid with no Required, so it always holds a value, the type's default when unset.
        /// </summary>
        [Display(Name = "Absence type")]
        public Guid AbsenceTypeId { get; set; }

        [Display(Name = "File")]
        public string FilePathAndName { get; set; }
        /// <summary>
        /// Both flags default to false when absent from the JSON.
        /// </summary>
        public bool FileWithoutHeader { get; set; }
        public bool OverwriteAbsences { get; set; }
        /// <summary>
        /// Only the constructor can assign it, and it is left out of serialization.
        /// </summary>
        [JsonIgnore]
        public SelectList SourceAttributeList { get; private set; }
        [Display(Name = "Fields mapping")]
        public List<DataSourceAttributePairVM> Mappings { get; set; }

        public override int ActionType
        {
            get
            {
                return (int)Shared.RuleActionTypeEnum.ImportPersonAbsences;
            }
        }

        public override BaseRuleActionParamsVM FromJson(string value)
        {
            return JsonConvert.DeserializeObject<ImportPersonAbsencesParamsVM>(value);
        }
        /// <summary>
        /// Json.NET uses this public parameterless constructor, so loaded instances get the same
        /// list too.
        /// </summary>
        public ImportPersonAbsencesParamsVM()
        {
            // Values "0" to "4" follow the listed order: Person, AbsenceStart, AbsenceEnd,
            // Substitute, Comment. "Value" and "Text" name the item properties the SelectList
            // reads.
            SourceAttributeList = new SelectList(
                new List<SelectListItem>()
                {
                    new SelectListItem("Person", "0"),
                    new SelectListItem("AbsenceStart", "1"),
                    new SelectListItem("AbsenceEnd", "2"),
                    new SelectListItem("Substitute", "3"),
                    new SelectListItem("Comment", "4")
                },
                "Value", "Text");
        }
    }
}
