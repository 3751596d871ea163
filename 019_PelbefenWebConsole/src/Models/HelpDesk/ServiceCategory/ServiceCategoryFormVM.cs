/*
 * Pairs a service category with an image upload model for the
 * ServiceCategories/EditableServiceCategoryView modal. Both start null and are set by callers.
 */
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.ServiceCategory
{
    public class ServiceCategoryFormVM : ModalContentVM
    {
        public ServiceCategoryVM ServiceCategory { get; set; }
        public ImageUploadVM ImageUpload { get; set; }

        public ServiceCategoryFormVM() : base("ServiceCategories/EditableServiceCategoryView") { }


    }
}
