using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models;
public class FileAttachmentTemplateVM {
  /// <summary>
  /// Action and controller rendering the grid
  /// </summary>
  /// <param name="subjectId"></param>
  /// <param name="actionName"></param>
  /// <param name="controllerName"></param>
  /// <param name="routeValues"></param>
  public FileAttachmentTemplateVM(Guid subjectId, string actionName, string controllerName, object routeValues) {
    ControllerName = controllerName;
    SubjectId = subjectId;
    ActionName = actionName;
    RouteValues = routeValues;
  }
  public string ActionName { get; }
  public string ControllerName { get; }
  public object RouteValues { get; }
  /// <summary>
  /// Defaults to false even though the SetServerOperation summary calls server rendering the
  /// default.
  /// </summary>
  public bool ServerOperation { get; private set; } = false;
  public Guid SubjectId { get; set; }
  /// <summary>
  /// Stays null unless WithRemovePermission is called.
  /// </summary>
  public PermissionCode? RemovePermission { get; private set; } = null;



  /// <summary>
  /// Creates a new template model for the given action and controller.
  /// </summary>
  /// <param name="subjectId"></param>
  /// <param name="actionName"></param>
  /// <param name="controllerName"></param>
  /// <param name="routeValues"></param>
  /// <returns></returns>
  public static FileAttachmentTemplateVM Create(Guid subjectId, string actionName, string controllerName, object routeValues) {
    return new FileAttachmentTemplateVM(subjectId, actionName, controllerName, routeValues);
  }

  /// <summary>
  /// Set a custom name
  /// </summary>
  /// <param name="name"></param>
  /// <returns></returns>
  public FileAttachmentTemplateVM WithName(string name) {
    Name = name;
    return this;
  }

  /// <summary>
  /// Sets custom HTML attributes
  /// </summary>
  /// <param name="htmlAttributes"></param>
  /// <returns></returns>
  public FileAttachmentTemplateVM WithHtmlAttributes(object htmlAttributes) {
    HtmlAttributes = htmlAttributes;
    return this;
  }

  /// <summary>
  /// Sets a specific client template ID.
  /// </summary>
  /// <param name="clientTemplateId"></param>
  /// <returns></returns>
  public FileAttachmentTemplateVM WithClientTemplateId(string clientTemplateId) {
    ClientTemplateId = clientTemplateId;
    return this;
  }

  /// <summary>
  /// Sets the permission required to remove attachments.
  /// </summary>
  /// <param name="code"></param>
  /// <returns></returns>
  public FileAttachmentTemplateVM WithRemovePermission(PermissionCode code) {
    // Once set, this cannot be cleared back to null through any shown member.
    RemovePermission = code;
    return this;
  }

  /// <summary>
  /// The name will be used for server renering and presentation logic
  /// </summary>
  public string Name { get; private set; } = "ListViewAttachments";

  /// <summary>
  /// HTML attributes of the rendered element.
  /// </summary>
  public object HtmlAttributes { get; private set; } = new { id = "attachments" };

  /// <summary>
  /// Reflects the client-sided render id of the template.
  /// </summary>
  public string ClientTemplateId { get; private set; } = "fileAttachmentMiniBlockTemplate";

  /// <summary>
  /// Set if the renderer should render server-sided (default) or in the client browser. 
  /// </summary>
  /// <param name="value"></param>
  /// <returns></returns>
  public FileAttachmentTemplateVM SetServerOperation(bool value) {
    ServerOperation = value;
    return this;
  }

}
