/*
 * Modal content for one directory object. The second constructor fills ActiveDirectoryObject by
 * mapping a DomainObjectDto through the supplied AutoMapper instance. The parameterless one leaves
 * it null.
 */
using AutoMapper;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.ActiveDirectory
{
    public class DirectoryNodePageVM : ModalContentVM
    {
        public DirectoryObjectVM ActiveDirectoryObject { get; set; }



        public DirectoryNodePageVM() { }

        public DirectoryNodePageVM(DomainObjectDto obj, IMapper mapper)
        {
            ActiveDirectoryObject = mapper.Map<DirectoryObjectVM>(obj);
        }
    }
}
