/*
 * Condition contract. The default async check only wraps the synchronous CheckCondition result in
 * a completed task.
 */
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public interface ISubjectCondition
    {
        public bool CheckCondition();

        public Task<bool> CheckConditionAsync()
        {
            return Task.FromResult(CheckCondition());
        }
    }
}
