/*
 * Parameters for the relation variant of the email rule action: recipients, plain and translated
 * subject and contents, and flags for grouping, queuing and single-mail batching.
 */
using HtmlAgilityPack;

using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Mailboxes;



namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions
{
    /// <summary>
    /// Its properties match SendEmailCIActionParams one for one, by name and type.
    /// </summary>
    public class SendEmailCIRelationActionParams
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public Domain.Entities.Translations.Translation SubjectTranslationsDecoded { get; set; }
        public string Contents { get; set; }
        public Domain.Entities.Translations.Translation ContentsTranslationsDecoded { get; set; }
        public bool IsGrouped { get; set; }
        public bool IsQueuable { get; set; }

        public bool PreferSingleMailWithMultipleRecipients { get; set; }
    }
}
