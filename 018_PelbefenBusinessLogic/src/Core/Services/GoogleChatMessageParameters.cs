using Pelbefen.Shared;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Core.Services {
    /// <summary>
    /// The parameters of Google chat message
    /// </summary>
    public class GoogleChatMessageParameters {
        /// <summary>
        /// The ex and meta data credentials identifier - this is which pair of 
        /// credentials do we use to authentication the callto send a message
        /// </summary>
        public System.Guid CredentialId { get; set; }

        /// <summary>
        /// The list of user email recipients
        /// (user email address in the users domain - user@yourdomain.com)
        /// this is a collection of users that will receive the message
        /// if we send to multiple recipients then a DM (Direct Message) 
        /// is sent to each of them
        /// </summary>
        public List<string> Recipients { get; set; }

        /// <summary>
        /// group recipient may be -> space_name_id or an email address of another group
        /// </summary>
        public string GroupRecipient { get; set; }

        /// <summary>
        /// pass -1 value to ignore
        /// </summary>
        public string RequestId { get; set; }

        /// <summary>
        /// the identifier of the space within google chat where to send the message to
        /// </summary>
        public string SpaceId { get; set; }
        /// <summary>
        /// The kind of the space named by SpaceId, kept beside it so both describe the same target.
        /// Nothing here assigns it, so a new instance holds the enum's zero value until a caller
        /// sets it. That default is used even when only Recipients or GroupRecipient are filled in.
        /// </summary>
        public GoogleChatSpaceType SpaceType { get; set; }

        /// <summary>
        /// The title of the message
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The message to be sent - that may, or may not, contain html or markup
        /// </summary>
        public string Message { get; set; }
    }
}
