/*
 * Stores which printouts are granted as a nested Params object and converts it to and from JSON.
 * Deserialization replaces Params as a whole, and serialization writes it back unchanged.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class PrintoutDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.PrintoutDataAccessLevel;
        public AccessParams Params { get; set; } = new(); //DEFAULT

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            this.Params = JsonConvert.DeserializeObject<AccessParams>(value);

            return this;
        }

        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(this.Params);
        }

        public class AccessParams
        {
            /// <summary>
            /// AllowedPrintouts is null on a default Params and AnyPrintout defaults to false. The
            /// two are stored side by side with no check between them in this class.
            /// </summary>
            [Display(Name = "Granted printouts")]
            public List<Guid> AllowedPrintouts { get; set; }
            [Display(Name = "All printouts")]
            public bool AnyPrintout { get; set; }
        }
    }
}
