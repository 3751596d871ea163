/*
 * Serves the attribute format picker: GetFormats returns, as JSON, the format options valid for a
 * data type. Each option's value is a partial name that DataFormatPartial maps to a partial view
 * with a new view model.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.DataFormats;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Controllers
{
    public class DataFormatsController : Controller
    {

        public JsonResult GetFormats(AttributeDataType? dataType)
        {
            List<SelectListItem> lstFormats = new List<SelectListItem>();

            // A missing type yields an empty JSON list, the same as String or any type not listed
            // below.
            if (!dataType.HasValue)
                return Json(lstFormats);

            switch (dataType)
            {
                case AttributeDataType.String:
                    break;
                case AttributeDataType.DateTime:
                    lstFormats.Add(new SelectListItem("Data format 1", "DateFormatPartial"));
                    break;
                case AttributeDataType.Decimal:
                // Decimal falls through to Numeric, so both get the same single numeric option.
                case AttributeDataType.Numeric:
                    lstFormats.Add(new SelectListItem("Numeric format 1", "NumericFormatPartial"));
                    break;
                default:
                    break;
            }

            return Json(lstFormats);
        }

        public IActionResult DataFormatPartial(string formatName)
        {
            if (formatName == "NumericFormatPartial")
            {
                return PartialView(new NumericFormatPrecisionVM());
            }
            else if (formatName == "DateFormatPartial")
            {
                return PartialView(new DateTimeFormatVM());
            }
            // Any other name, including null, renders the default partial with no model.
            return PartialView();
        }
    }
}
