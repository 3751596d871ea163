/*
 * Holds a view name and an optional stored database connection id as plain settings.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class MiveLinOracleUserSynchronizationActionParams
    {
        public string NameofView { get; set; }

        public Guid? DatabaseConnectionId { get; set; }
    }
}
