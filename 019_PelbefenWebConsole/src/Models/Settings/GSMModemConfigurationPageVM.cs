/*
 * Backs a modal dialog for a GSM modem's serial-port settings. The page model passes its view path
 * to ModalContentVM and starts with an empty GSMModemConfigurationVM, whose fields carry
 * validation messages and labels for the form.
 */
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class GSMModemConfigurationPageVM : ModalContentVM
    {
        /// <summary>
        /// Creating the nested model here lets a new dialog render with default field values
        /// instead of a null model.
        /// </summary>
        public GSMModemConfigurationPageVM() : base("GSMModemConfigurations/GSMModemConfigurationView")
        {
            GSMModemConfiguration = new GSMModemConfigurationVM();
        }


        public GSMModemConfigurationVM GSMModemConfiguration { get; set; }
    }


    public class GSMModemConfigurationVM
    {
        public Guid Id { get; set; }


        [Required(ErrorMessage = "Name is required.")]
        [Display(Name = "Name")]
        public string Name { get; set; }


        [Required(ErrorMessage = "COMPortName is required.")]
        [Display(Name = "COMPortName")]
        public string COMPortName { get; set; }


        [Required(ErrorMessage = "COMPortSpeed is required.")]
        [Display(Name = "COMPortSpeed")]
        public int COMPortSpeed { get; set; }


        [Required(ErrorMessage = "COMPortDataBitsNumber is required.")]
        [Display(Name = "COMPortDataBitsNumber")]
        public int COMPortDataBitsNumber { get; set; }


        [Required(ErrorMessage = "COMPortParityMode is required.")]
        [Display(Name = "COMPortParityMode")]
        public BitParity COMPortParityMode { get; set; }


        /// <summary>
        /// Stop bits are held as a double, so a fractional count such as 1.5 fits.
        /// </summary>
        [Required(ErrorMessage = "COMPortStopBitsNumber is required.")]
        [Display(Name = "COMPortStopBitsNumber")]
        public double COMPortStopBitsNumber { get; set; }


        /// <summary>
        /// Optional flag; it is the only field here without a Required attribute.
        /// </summary>
        [Display(Name = "IsDefault")]
        public bool IsDefault { get; set; }
    }
}
