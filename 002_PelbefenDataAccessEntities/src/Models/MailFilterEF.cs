using Pelbefen.Shared;
using Pelbefen.DataAccess.Entities.ModelPartials;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Defines a rule that filters out from incoming mails those that match the pattern condition
/// </summary>
public partial class MailFilterEF : HorizonEntityBase
{
    /// <summary>
    /// The identifier of the object provided by the related service (ITSM). It can be used as a reference to the identifier of the filter item that exists on the system (e.g. primary key, or entity-id in another db).
    /// </summary>
    public string? Entry
    {
        // A string, so it can hold an identifier of any form, such as a number or a GUID text.
        get; set;
    }

    /// <summary>
    /// The type of the filter
    /// </summary>
    public MailFilterType FilterType
    {
        get; set;
    }
}
