/*
 * Holds the state of a modal dialog for an Msra invitation request, covering the input values and
 * the resulting file and success flag.
 */
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent;

public class RequestMsraInvitationVM : ModalContentVM
{
    /// <summary>
    /// Passes the view path to ModalContentVM, which ties this model to that view.
    /// </summary>
    public RequestMsraInvitationVM() : base("WindowsAgents/RequestMsraInvitationView")
    {

    }

    public Guid AgentId { get; set; }
    [Display(Name = "Session")]
    public string SessionId { get; set; }
    [Display(Name = "Desktop")]
    public RemoteDesktopInfoDto DesktopInfo {get;set;}

    [Display(Name = "Password")]
    public string Password { get; set; }
    public string FileName { get; set; }

    [Display(Name = "File")]
    public string FileData { get; set; }
    public string TargetIp { get; set; }
    /// <summary>
    /// Starts as false and keeps that value until a caller sets it.
    /// </summary>
    public bool Success { get; set; }
    public MsraMode Mode { get; set; }
}
