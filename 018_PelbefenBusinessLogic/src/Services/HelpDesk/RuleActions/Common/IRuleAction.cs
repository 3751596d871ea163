using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
  /// <summary>
  /// Generic version of <see cref="IRuleAction"/>. for rule actions that have a result. 
  /// </summary>
  /// <typeparam name="TResult">The result.</typeparam>
  public interface IRuleAction<TResult> : IRuleAction
  {
    /// <summary>
    /// Callers holding only the non-generic interface still run the action; the result is awaited
    /// inside the returned task and then discarded.
    /// </summary>
    Task IRuleAction.DoActionAsync() => DoActionWithResultAsync();

    Task<TResult> DoActionWithResultAsync();
  }
}
