using Pelbefen.Domain.Entities.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common
{
    public abstract partial class SubjectCondition
    {
        /// <summary>
        /// Query form for conditions that have no database translation: the condition is checked
        /// for each candidate subject in turn (the subject stands in for the one given at
        /// construction) and the ids whose outcome equals <paramref name="expected"/> are returned.
        /// </summary>
        protected List<Guid> SubjectIdsWithResult(List<Guid> ids, Func<Guid, BaseModel> subjectFor, bool expected)
        {
            var result = new List<Guid>();
            if (this is not ISubjectCondition condition)
            {
                return result;
            }

            var original = subject;
            try
            {
                foreach (var id in ids)
                {
                    subject = subjectFor(id);
                    if (condition.CheckConditionAsync().GetAwaiter().GetResult() == expected)
                    {
                        result.Add(id);
                    }
                }
            }
            finally
            {
                subject = original;
            }

            return result;
        }
    }
}
