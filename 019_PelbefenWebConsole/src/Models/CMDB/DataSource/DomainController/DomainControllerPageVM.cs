/*
 * Modal content bound to the DomainController/DomainControllerView view. The parameterless
 * constructor prepares a new controller whose Id is Guid.Empty. The other maps an existing
 * DomainControllerDto through AutoMapper. Neither constructor sets IsEdit, so it stays false until
 * a caller sets it.
 */
using AutoMapper;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions;
using Pelbefen.Web.DTO.Settings.DomainController;
using System;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.DomainController
{
    public class DomainControllerPageVM : ModalContentVM
    {
        public DomainControllerVM DomainController { get; set; }
        public bool IsEdit { get; set; }

        public DomainControllerPageVM() : base("DomainController/DomainControllerView")
        {
            DomainController = new()
            {
                Id = Guid.Empty,
            };
        }

        public DomainControllerPageVM(DomainControllerDto controller, IMapper mapper) : base("DomainController/DomainControllerView")
        {
            DomainController = mapper.Map<DomainControllerVM>(controller);
        }




    }
}
