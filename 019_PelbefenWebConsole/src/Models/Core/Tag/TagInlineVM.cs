/*
 * Carries a tag's text, id and color, and reports whether the color is light.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.Console.Models.Core.Tag
{
    public class TagInlineVM : BaseDto
    {
        public string Color { get; set; }
        public string Tag { get; set; }
        public Guid TagId { get; set; }
        /// <summary>
        /// Computes perceived brightness as (299·R + 587·G + 114·B) / 1000. For example, #FFFFFF
        /// gives 255 (light) and #000000 gives 0 (dark).
        /// </summary>
        public bool IsColorHexLight
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Color)) return false;

                var hexCode = Color.Replace("#", "");

                // Three-digit shorthand such as "#FFF" returns false here. Six non-hex characters
                // make Convert.ToInt32 throw.
                if (hexCode.Length != 6) return false;

                var r = Convert.ToInt32(hexCode.Substring(0, 2), 16);
                var g = Convert.ToInt32(hexCode.Substring(2, 2), 16);
                var b = Convert.ToInt32(hexCode.Substring(4, 2), 16);

                var colorBrightness = (r * 299 + g * 587 + b * 114) / 1000d;
                return colorBrightness > 155;
            }
        }
    }
}
