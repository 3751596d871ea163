/*
 * MediatR request to test a stored modem against a phone number; its handler answers true or
 * false.
 */
using System;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands
{
    public class TestGSMModemConfigurationCommand : IRequest<bool>
    {
        public Guid GSMModemConfigurationId { get; set; }

        public string TestedPhoneNumber { get; set; }
    }
}
