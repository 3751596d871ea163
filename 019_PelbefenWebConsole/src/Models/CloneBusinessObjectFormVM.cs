/*
 * Modal view model bound to CloneBusinessObjectView, carrying the cloned object's type, its id and
 * the copy's name.
 */
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models;
public class CloneBusinessObjectFormVM
    : ModalContentVM {
  public CloneBusinessObjectFormVM() : base("CloneBusinessObjectView")
  { }

  public BusinessObjectType ClonedObjectType { get; set; }
  public Guid ClonedObjectId { get; set; }
  public string CloneName { get; set; }

}
