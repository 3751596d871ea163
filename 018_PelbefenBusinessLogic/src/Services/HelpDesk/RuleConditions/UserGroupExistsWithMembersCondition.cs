/*
 * Checks, for one issue, whether the user groups matched by a list of name masks have members. The
 * params hold a semicolon-separated SearchedPhrase. CheckConditionAsync splits it, asks
 * UserGroupService for the member ids of the groups each mask matches for the issue, and then
 * applies the ANY or ALL operator to what it collected. CheckCondition is a blocking wrapper over
 * that async path.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class UserGroupExistsWithMembersConditionParams : ConditionParams
    {
        public string SearchedPhrase { get; set; }

        public UserGroupExistsWithMembersConditionParams()
        {
        }

        /// <summary>
        /// Copies the base fields, then parses RightOperandValue as JSON of this type and keeps its
        /// SearchedPhrase.
        /// </summary>
        public UserGroupExistsWithMembersConditionParams(ConditionParams c) : base(c)
        {
            var _params = JsonConvert.DeserializeObject<UserGroupExistsWithMembersConditionParams>(c.RightOperandValue);
            SearchedPhrase = _params.SearchedPhrase;
        }
    }

    public class UserGroupExistsWithMembersCondition : IssueCondition, ISubjectCondition
    {
        private readonly DAOContext context;
        private ICallingUserService callingUserService;

        public UserGroupExistsWithMembersConditionParams _params { get; private set; }

        

        public UserGroupExistsWithMembersCondition(Issue issue, UserGroupExistsWithMembersConditionParams _params, DAOContext context, ICallingUserService callingUserService) : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            
            this.context = context;
            this._params = _params;
            this.callingUserService = callingUserService;
        }

        public bool CheckCondition()
        {
            // Blocks until the async check finishes, so a caller on the synchronous path waits for
            // every mask's database lookup.
            return CheckConditionAsync().GetAwaiter().GetResult();
        }
        public async Task<bool> CheckConditionAsync()
        {
            List<Guid> userIds = new List<Guid>();
            // A null phrase becomes an empty array, and empty pieces are dropped, so "A;;B;"
            // yields the two masks A and B.
            var masks = (_params.SearchedPhrase ?? "").Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            var masksCount = masks.Count();
            var masksFind = 0;
            foreach (var mask in masks)
            {
                // A new UserGroupService is built for each mask. masksFind counts only the masks
                // whose lookup returned at least one member id.
                var userGroupMemberResults = await (new UserGroupService(context, callingUserService).GetMembersOfUserGroupsByMask(issue.Id, mask));
                if (userGroupMemberResults.Any())
                {
                    userIds.AddRange(userGroupMemberResults);
                    masksFind++;
                }
            }

            if (_operator.ToUpper() == "ANY")
                return userIds.Any();
            // ALL needs every mask to have found members. With "A;B" where only A has members,
            // masksFind is 1 against masksCount 2, so the result is false. With no masks at all,
            // both operators give false because userIds stays empty.
            if (_operator.ToUpper() == "ALL" && userIds.Any() && masksCount == masksFind)
                return true;

            return false;


        }

        #region DAO Queries


        public override IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> q)
        {
            throw new NotImplementedException();
        }

        public override IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> q)
        {
            throw new NotImplementedException();
        }
        #endregion DAO Queries
    }
}
