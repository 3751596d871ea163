/*
 * Tells whether the calling user manages at least one location structure. The params read a flag
 * from JSON. The condition asks the location structure repository on the DAOContext about the
 * caller's id and returns that answer as it is, without consulting the operator.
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
    public class UserIsManagerOfAnyLocationStructureConditionParams : ConditionParams
    {
        public bool UserIsManagerOfAnyLocationStructure { get; set; }
        public UserIsManagerOfAnyLocationStructureConditionParams()
        {
        }
        
        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// flag.
        /// </summary>
        public UserIsManagerOfAnyLocationStructureConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserIsManagerOfAnyLocationStructureConditionParams>(c.RightOperandValue);
            UserIsManagerOfAnyLocationStructure = _params.UserIsManagerOfAnyLocationStructure;
        }

        /// <summary>
        /// Reads the whole string as JSON of this type and takes only the flag from it.
        /// </summary>
        public UserIsManagerOfAnyLocationStructureConditionParams(string conditionString)
        {
            var _params = JsonConvert.DeserializeObject<UserIsManagerOfAnyLocationStructureConditionParams>(conditionString);
            UserIsManagerOfAnyLocationStructure = _params.UserIsManagerOfAnyLocationStructure;
        }
    }

    public class UserIsManagerOfAnyLocationStructureCondition : SubjectCondition, ISubjectCondition
    {
        private readonly UserIsManagerOfAnyLocationStructureConditionParams _params;
        private readonly ICallingUserService callingUserService;
        private DAOContext context;

        public UserIsManagerOfAnyLocationStructureCondition(UserIsManagerOfAnyLocationStructureConditionParams _params, ICallingUserService callingUserService, DAOContext context) : base(null, _params.Operator, _params.LeftOperandValue)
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
            // A user who manages one or more location structures gives true; anyone else gives
            // false.
            return (await context.LocationStructureRepository.ExistsAnyManagedBy(callingUserService.UserId));
        }
    }
}
