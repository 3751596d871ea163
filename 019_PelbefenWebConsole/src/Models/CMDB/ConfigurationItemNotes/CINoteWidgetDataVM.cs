/*
 * Carries a note's content together with a plain-text version of it.
 */
namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItemNotes;

public class CINoteWidgetDataVM
{
    public string Content { get; set; }
    public string ContentPlainText { get; set; }

    public CINoteWidgetDataVM()
    {
        
    }
}
