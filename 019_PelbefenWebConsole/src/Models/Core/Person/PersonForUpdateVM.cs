/*
 * Extends the person view model with two members: a nullable default identity id, and a select
 * list of identities to choose it from.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.UserLogin;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Commands;
using Pelbefen.Web.DTO.CMDB.Person;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.FormAttribute;


namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonForUpdateVM : PersonVM
    {
        /// <summary>
        /// Nullable, so a person with no default identity chosen leaves it null.
        /// </summary>
        public Guid? DefaultIdentityId { get; set; }
        public SelectList AvalaibleIdentities { get; set; }
    }
}
