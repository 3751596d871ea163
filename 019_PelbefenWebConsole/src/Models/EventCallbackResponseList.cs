namespace Pelbefen.Web.Console.Models;

/// <summary>
/// JSON answer of a modal form post that carries a result value: Succeed and Data, as
/// JsonSucced(data) sends them.
/// </summary>
public class EventCallbackResponseList<TSucceed, TData> : EventCallbackResult<TSucceed>
{
    public EventCallbackResponseList(TSucceed succeed, TData data) : base(succeed)
    {
        this.Data = data;
    }

    public TData Data { get; }
}
