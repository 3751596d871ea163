/*
 * Carries the settings for an add-user-to-domain action as plain properties with no logic. The
 * settings are a domain controller id, Guid attribute ids for the name and principal-name fields,
 * optional ids for email, department and location, fixed strings, a queue flag, and an optional
 * list of source-to-destination field mappings.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddUserToDomainActionParams
    {
        public Guid DomainControllerId { get; set; }
        public Guid FirstNameAttributeId { get; set; }
        public Guid LastNameAttributeId { get; set; }
        public Guid UserNameAttributeId { get; set; }
        public Guid UserPrincipalNameAttributeId { get; set; }
        public string UserPrincipalNameSuffix { get; set; }
        public string DisplayName { get; set; }

        public string Password { get; set; }
        public string Dn { get; set; }

        /// <summary>
        /// These three ids are nullable, unlike the required Guid ids above, so they may be left
        /// unset.
        /// </summary>
        public Guid? EmailAttributeId { get; set; }
        public Guid? DepartmentAttributeId { get; set; }
        public Guid? LocationAttributeId { get; set; }

        public bool IsQueuable { get; set; }

        /// <summary>
        /// Nullable and not initialised, so it is null unless it is assigned or deserialised.
        /// </summary>
        public List<AddUserToDomainFieldMapping>? Mappings { get; set; }
    }

    public class AddUserToDomainFieldMapping
    {
        /// <summary>
        /// The source id is a string here, unlike the Guid attribute ids in the parameters class.
        /// </summary>
        public string SourceAttributeId { get; set; }
        public string SourceAttributeLabel { get; set; }
        public string DestinationAttribute { get; set; }
    }
}
