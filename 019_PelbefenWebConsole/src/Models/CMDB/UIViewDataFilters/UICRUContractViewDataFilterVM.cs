/*
 * Filter view model for CRU contracts that wraps a CRUContractFilter and forwards Filters reads
 * and writes to it. FromFilter swaps in a model parsed from a stored string. GetFilterString and
 * GetModel hand that model back to the base class's callers.
 */
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters
{
    public class UICRUContractViewDataFilterVM : UIViewDataFilterVM
    {
        public CRUContractFilter model = new CRUContractFilter();

        public UICRUContractViewDataFilterVM() : base(nameof(CRUContractFilter)) { }

        /// <summary>
        /// Overrides the base auto-property so the text lives on the wrapped model rather than on
        /// this object.
        /// </summary>
        public override string Filters {
            get {return model.Filters; }
            set { model.Filters = value; }
        }

        public static UICRUContractViewDataFilterVM FromFilter(string value)
        {
            return new UICRUContractViewDataFilterVM()
            {
                model = CRUContractFilter.FromFilter(value),
            };
        }

        public override string GetFilterString() => model.GetFormattedString();

        public override DataFilter GetModel() => model;
    }
}
