/*
 * Tells whether the calling user manages at least one organizational structure. The params read a
 * flag from JSON. The condition asks the organizational structures repository on the DAOContext
 * about the caller's id and returns that answer as it is, without consulting the operator.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserIsManagerOfAnyOrganizationalStructureConditionParams : ConditionParams
    {
        public bool UserIsManagerOfAnyOrganizationalStructure { get; set; }
        public UserIsManagerOfAnyOrganizationalStructureConditionParams()
        {
        }
        
        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// flag.
        /// </summary>
        public UserIsManagerOfAnyOrganizationalStructureConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserIsManagerOfAnyOrganizationalStructureConditionParams>(c.RightOperandValue);
            UserIsManagerOfAnyOrganizationalStructure = _params.UserIsManagerOfAnyOrganizationalStructure;
        }

        /// <summary>
        /// Reads the whole string as JSON of this type and takes only the flag from it.
        /// </summary>
        public UserIsManagerOfAnyOrganizationalStructureConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserIsManagerOfAnyOrganizationalStructureConditionParams>(conditionString);
            UserIsManagerOfAnyOrganizationalStructure = _params.UserIsManagerOfAnyOrganizationalStructure;
        }
    }

    public class UserIsManagerOfAnyOrganizationalStructureCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserIsManagerOfAnyOrganizationalStructureConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private DAOContext context;

        public UserIsManagerOfAnyOrganizationalStructureCondition(UserIsManagerOfAnyOrganizationalStructureConditionParams _params, ICallingUserService callingUserService, DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
        {
            this._params = _params;
            this.callingUserService = callingUserService;
            this.context = context;
        }

        public bool CheckCondition()
        {
            // Blocks on the async query so the condition can answer the synchronous call, and the
            // calling thread waits for the database round trip.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            // A user who manages one or more organizational structures gives true; anyone else
            // gives false.
            return (await context.OrganizationalStructuresRepository.ExistsAnyManagedBy(callingUserService.UserId));
        }
    }
}
