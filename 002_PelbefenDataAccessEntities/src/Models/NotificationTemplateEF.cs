using System;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// A ticket notification template in the system. (message system)
/// </summary>
public partial class NotificationTemplateEF : HorizonEntityBase
{
    /// <summary>
    /// Type of the message
    /// </summary>
    public int NotificationType
    {
        // A plain int type code, like Module and BusinessObject below.
        get; set;
    }

    /// <summary>
    /// Name of the template. 
    /// </summary>
    public string Name
    {
        get; set;
    }

    /// <summary>
    /// Recipients of the mail.
    /// This recipient will be added to the existing recipients such as the recipient of the issue.
    /// </summary>
    public string Recipients
    {
        // Added on top of recipients derived from the issue. One string holds all of these
        // addresses.
        get; set;
    }

    /// <summary>
    /// Subject of the mail.
    /// </summary>
    [Obsolete] public string SubjectOld
    {
        // SubjectOld and ContentOld are marked Obsolete, so using them raises compiler warnings.
        // The translated Subject and Content hold the text.
        get; set;
    }
    public TranslationEF Subject
    {
        get; set;
    }
    /// <summary>
    /// Foreign key of Subject.
    /// </summary>
    public Guid? SubjectId
    {
        get; set;
    }


    /// <summary>
    /// Contents of the mail.
    /// </summary>
    [Obsolete] public string ContentOld
    {
        get; set;
    }
    public TranslationEF? Content
    {
        get; set;
    }
    /// <summary>
    /// Foreign key of Content.
    /// </summary>
    public Guid? ContentId
    {
        get; set;
    }

    /// <summary>
    /// Description of this entity.
    /// </summary>
    public string? Description
    {
        get; set;
    }

    /// <summary>
    /// Notification sender module can be integrated with core parts.
    /// </summary>
    public int? Module
    {
        // Module and BusinessObject are nullable ints. Null means the template is not tied to one.
        get; set;
    }
    /// <summary>
    /// Notification sender businessObject module can be integrated with core parts.
    /// </summary>
    public int? BusinessObject
    {
        get; set;
    }
}
