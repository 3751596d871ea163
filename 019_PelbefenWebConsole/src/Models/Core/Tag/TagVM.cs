/*
 * Modal form model for creating or editing a tag, with a required title and a color that defaults
 * to white. IsColorHexLight uses the same brightness test as TagInlineVM.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Tag;

public class TagVM : ModalContentVM
{
    public TagVM() : base("Tags/TagView")
    {
        // With this default, a new tag's IsColorHexLight returns true.
        Color = "#FFFFFF";
    }

    public Guid? Id { get; set; }

    [Required]
    [Display(Name = "Title")]
    public string Title { get; set; }

    [Display(Name = "Color")]
    public string Color { get; set; }
    public bool IsColorHexLight()
    {
        if (string.IsNullOrWhiteSpace(Color)) return false;

        var hexCode = Color.Replace("#", "");

        if (hexCode.Length != 6) return false;

        var r = Convert.ToInt32(hexCode.Substring(0, 2), 16);
        var g = Convert.ToInt32(hexCode.Substring(2, 2), 16);
        var b = Convert.ToInt32(hexCode.Substring(4, 2), 16);

        // For example, #808080 gives 128 × 1000 / 1000 = 128, which is not above 155, so it is
        // treated as dark.
        var colorBrightness = (r * 299 + g * 587 + b * 114) / 1000d;
        return colorBrightness > 155;
    }
}
