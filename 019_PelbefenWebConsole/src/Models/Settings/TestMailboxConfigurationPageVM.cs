/*
 * Modal model for testing a mailbox configuration. It carries the configuration Id, the address to
 * test with, which is required and has a fixed error message, and the outcome in TestResult.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class TestMailboxConfigurationPageVM : ModalContentVM
    {        
        public TestMailboxConfigurationPageVM() : base("MailboxConfigurations/TestMailboxConfigurationView")
        {
        }

        public Guid MailerConfigurationId { get; set; }

        [Required(ErrorMessage = "TestedEmail is required.")]
        [Display(Name = "TestedEmail")]
        public string TestedEmail { get; set; }

        public bool TestResult { get; set; }
    }
}
