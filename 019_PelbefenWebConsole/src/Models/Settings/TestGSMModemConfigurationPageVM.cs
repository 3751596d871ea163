/*
 * Modal model for testing a GSM modem configuration. It carries the configuration Id, the phone
 * number to try, which is required and has a fixed error message, and the outcome in TestResult.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class TestGSMModemConfigurationPageVM : ModalContentVM
    {        
        public TestGSMModemConfigurationPageVM() : base("GSMModemConfigurations/TestGSMModemConfigurationView")
        {
        }

        public Guid GSMModemConfigurationId { get; set; }

        [Required(ErrorMessage = "TestedPhoneNumber is required.")]
        [Display(Name = "TestedPhoneNumber")]
        public string TestedPhoneNumber { get; set; }

        public bool TestResult { get; set; }
    }
}
