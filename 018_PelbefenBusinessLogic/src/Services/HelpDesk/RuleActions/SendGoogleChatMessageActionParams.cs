/*
 * Holds the settings for one Google Chat message rule action as a plain settable object:
 * credential, target space and its type, recipients, subject and contents each alongside a
 * Translation, and the issues involved.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.ExternalCommunication.GoogleApi;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SendGoogleChatMessageActionParams
    {
        public Guid CredentialId { get; set; }
        public string RequestId { get; set; }
        public string SpaceId { get; set; }
        public GoogleChatSpaceType SpaceType { get; set; }
        public string To { get; set; }
        public string ToGroup { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Subject and contents each exist both as a string and as a Translation object; this class
        /// itself does nothing to keep the two in step.
        /// </summary>
        public Translation SubjectTranslationsDecoded { get; set; }
        public string Contents { get; set; }
        public Translation ContentsTranslationsDecoded { get; set; }
        /// <summary>
        /// No initializer, so this list stays null until a caller assigns it; readers must allow
        /// for null.
        /// </summary>
        public List<Guid> IssueIds { get; set; }
        public bool IsQueuable { get; set; }
    }
}
