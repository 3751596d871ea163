using HtmlAgilityPack;
using MailKit;
using Microsoft.Graph.Models;
using MimeKit;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Settings for posting a team chat message through a stored credential.
    /// </summary>
    public class SendMicrosoftTeamsMessageActionParams
    {

        /// <summary>
        /// Id of the credential to use
        /// </summary>
        public Guid CredentialId { get; set; }

        /// <summary>
        /// Target channel ids or user ids
        /// </summary>
        public string To { get; set; }

        /// <summary>
        /// Tells whether Contents is HTML or plain text.
        /// </summary>
        public bool IsHtml { get; set; }

        /// <summary>
        /// The message contents
        /// </summary>
        public string Contents { get; set; }

        public Translation ContentsTranslationsDecoded { get; set; }

        /// <summary>
        /// The ticket ids
        /// </summary>
        public List<Guid> IssueIds { get; set; }

        /// <summary>
        /// Marks whether the message may be queued rather than sent immediately.
        /// </summary>
        public bool IsQueuable { get; set; }
    }
}
