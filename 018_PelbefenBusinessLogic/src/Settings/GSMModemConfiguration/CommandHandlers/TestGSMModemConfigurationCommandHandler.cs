/*
 * Sends a test SMS through a stored GSM modem configuration and reports the outcome as a boolean.
 * It loads the configuration by id and copies its COM port fields into COMPortSettings. It then
 * hands those settings, the requested phone number and a fixed text to SMSSender. Failures while
 * building settings or sending yield false instead of an exception.
 */
using MediatR;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.ExternalCommunication.SMS;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Settings.GSMModemConfiguration.Commands;


namespace Pelbefen.BusinessLogic.Settings.GSMModemConfiguration.CommandHandlers
{
    public class TestGSMModemConfigurationCommandHandler : IRequestHandler<TestGSMModemConfigurationCommand, bool>
    {
        private readonly NotificationQueueService notificationQueue; private readonly DAOContext dAOContext;
        /// <summary>
        /// Constructor for <see cref="TestGSMModemConfigurationCommandHandler"/>
        /// </summary>
        /// <param name="dAOContext"></param>
        /// <param name="notificationQueue"></param>
        public TestGSMModemConfigurationCommandHandler(DAOContext dAOContext, NotificationQueueService notificationQueue) 
        {           
            this.notificationQueue = notificationQueue; this.dAOContext = dAOContext;
        }


        /// <summary>
        /// Handle method
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<bool> Handle(TestGSMModemConfigurationCommand request, CancellationToken cancellationToken)
        {
            // The lookup sits outside the try, so a failure here propagates to the caller instead
            // of producing false.
            var config = (await dAOContext.GSMModemConfiguration.GetAsync(request.GSMModemConfigurationId)).Data[0];
            try
            {
                COMPortSettings cOMPortSettings = new COMPortSettings
                {
                    DataBitsNumber = config.COMPortDataBitsNumber,
                    ParityMode = ((BitParity)config.COMPortParityMode!.Value).ToString(),
                    Name = config.COMPortName,
                    Speed = config.COMPortSpeed,
                    StopBitsNumber = config.COMPortStopBitsNumber,
                };
                SMSSender.HandlePortAndTrySend(cOMPortSettings, request.TestedPhoneNumber, "Test message from DralaDex");
            }
            catch
            {
                // Every exception is swallowed here, so the caller cannot tell a port problem from
                // a sending problem.
                return false;
            }
            return true;
        }
    }
}
