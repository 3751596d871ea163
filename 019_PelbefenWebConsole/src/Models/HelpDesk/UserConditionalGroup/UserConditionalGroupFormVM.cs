/*
 * Wraps a UserConditionalGroupVM for the modal form, pointing the base at the same view path the
 * group model itself passes, and starts with a non-null empty group.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalGroup
{
    public class UserConditionalGroupFormVM : ModalContentVM
    {
        public UserConditionalGroupVM UserConditionalGroup { get; set; } = new UserConditionalGroupVM();

        public UserConditionalGroupFormVM()
            : base("UserConditionalGroups/EditableUserConditionalGroupView") { }
    }
}
