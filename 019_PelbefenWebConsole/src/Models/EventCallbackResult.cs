namespace Pelbefen.Web.Console.Models;

/// <summary>
/// JSON answer of a modal form post: Succeed, as JsonSucced/JsonNotSucced send it.
/// </summary>
public class EventCallbackResult<TSucceed>
{
    public EventCallbackResult(TSucceed succeed)
    {
        this.Succeed = succeed;
    }

    public TSucceed Succeed { get; }
}

/// <summary>
/// JSON answer of a modal form post with the re-rendered form: Succeed and Html, as
/// JsonNotSucceedPartial sends them.
/// </summary>
public class EventCallbackResult<TSucceed, THtml> : EventCallbackResult<TSucceed>
{
    public EventCallbackResult(TSucceed succeed, THtml html) : base(succeed)
    {
        this.Html = html;
    }

    public THtml Html { get; }
}
