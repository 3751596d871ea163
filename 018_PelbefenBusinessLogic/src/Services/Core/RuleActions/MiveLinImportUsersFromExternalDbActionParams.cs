/*
 * Holds a view name and an optional database connection id, and both start as null.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class MiveLinImportUsersFromExternalDbActionParams
    {
        public string NameofView { get; set; } = null;
        public Guid? DatabaseConnectionId { get; set; } = null;
    }
}
