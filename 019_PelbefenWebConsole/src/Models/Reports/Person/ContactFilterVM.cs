/*
 * Defines the filter for the contact report: both constructors point the data source at the All
 * action of Contacts and build the operator dictionaries, but GetItems yields nothing, so the
 * filter offers no fields.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonDataSource;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter.FilterItems;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.Console.Models.Core.Contact;

namespace Pelbefen.Web.Console.Models.Reports.Person
{
    
    public class ContactFilterVM : FilterVM<ContactVM>
    {

        IStringLocalizer localizer;


        Dictionary<string, string> dateOperators;

        Dictionary<string, string> dropDownOperators;
               
        Dictionary<string, string> bitOperators;

        Dictionary<string, string> stringOperators;

        Dictionary<string, string> numberOperators;
        Dictionary<string, string> likeOperators;

        List<FilterItem> attributeValueItems;

        public ContactFilterVM() : base("FilterContact")
        {
            DataSource = new AjaxDataSource("All", "Contacts", null, 20);
            GenerateOperators();
        }

        public ContactFilterVM(IStringLocalizer localizer, IStringLocalizer sharedlocalizer) : base("FilterContact")
        {
            this.localizer = localizer;
            DataSource = new AjaxDataSource("All", "Contacts", null, 20);
            GenerateOperators(sharedlocalizer);
        }


        /// <summary>
        /// yield break produces an empty sequence, so callers enumerate zero items instead of
        /// receiving null.
        /// </summary>
        public override IEnumerable<FilterItem> GetItems()
        {
            yield break;
        }







        /// <summary>
        /// The parameter shadows the localizer field, so every lookup in this method uses the
        /// shared localizer passed in, or null from the parameterless constructor.
        /// </summary>
        void GenerateOperators(IStringLocalizer localizer = null)
        {

            dateOperators = FilterOperators.GetDateOperators(localizer);
            dropDownOperators = FilterOperators.GetDropDownOperators(localizer);
            bitOperators = FilterOperators.GetBitOperators(localizer);
            stringOperators = FilterOperators.GetStringOperators(localizer);
            numberOperators = FilterOperators.GetNumberOperators(localizer);
            // A single eq entry labelled Like; when the localizer is null or returns a null Value,
            // the literal Like is used.
            likeOperators = new Dictionary<string, string>(){
                { "eq", localizer?["Like"].Value ?? "Like" }
            };
        }
    }
}
