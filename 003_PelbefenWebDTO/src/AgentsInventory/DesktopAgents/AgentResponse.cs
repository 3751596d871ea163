/*
 * Wraps an agent command's result status, and in the generic form a typed payload, in one response
 * object. The generic constructors chain so that passing only a payload sets ResultStatus.OK, and
 * passing only a status leaves Data at its default.
 */
using Pelbefen.Utilities;

namespace Pelbefen.Web.DTO.AgentsInventory.DesktopAgents;

public class AgentResponse
{
    public AgentResponse() { }

    public AgentResponse(ResultStatus status)
    {
        this.CommandStatus = status;
    }
    public ResultStatus CommandStatus { get; set; }
}

public class AgentResponse<T> : AgentResponse where T : class
{

    public AgentResponse() { }
    public AgentResponse(T data, ResultStatus status) : base(status)
    {
        this.Data = data;
    }
    public AgentResponse(T data) : this(data, ResultStatus.OK) { }
    /// <summary>
    /// Data stays null here, since T is constrained to a class and default is passed through.
    /// </summary>
    public AgentResponse(ResultStatus status) : this(default, status) { }

    public T Data { get; set; }

    /// <summary>
    /// Lets an AgentResponse&lt;T&gt; be used wherever a T is expected, yielding Data and dropping
    /// the status.
    /// </summary>
    public static implicit operator T(AgentResponse<T> response) => response.Data;

}
