/*
 * Holds one user's account details as ten settable string properties. The details cover given and
 * surname, display name, login, user principal name, container, password, department, location and
 * email. There is no validation or behaviour, and every property defaults to null.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Microsoft.Extensions.Logging;
using System.DirectoryServices.AccountManagement;
using Pelbefen.DataAccess.Core.Helpers;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Entities.Models.Tags;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Nothing here enforces which fields are filled. Each property is set or read independently by
    /// whichever code builds or consumes the object.
    /// </summary>
    public class DomainUser
    {
        public string GivenName { get; set; }
        public string SurName { get; set; }
        public string DisplayName { get; set; }
        public string Login { get; set; }
        public string UserPrincipalName { get; set; }
        public string Container { get; set; }
        public string Password { get; set; }
        public string Department { get; set; }
        public string Location { get; set; }
        public string Email { get; set; }
    }
}
