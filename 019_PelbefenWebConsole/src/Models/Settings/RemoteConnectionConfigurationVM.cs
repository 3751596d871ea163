/*
 * Form model for remote desktop settings in two independent groups. The VNC group has a viewer
 * port, a reverse-connection listening port and an override console address for devices outside
 * the local network. The WebRTC group has the STUN and TURN server addresses and the TURN login.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class RemoteConnectionConfigurationVM
    {
        [Display(Name = "Enable VNC connection")]
        public bool EnableVNCConnection { get; set; }

        [Display(Name = "VNC client port")]
        public int VncViewerPort { get; set; }

        [Display(Name = "VNC client reverse connection port (mobile agents, devices outside local network)")]
        public int VncListeningViewerPort { get; set; }

        [Display(Name = "VNC override base address for reverse connection (mobile agents, devices outside local network)")]
        public string VncOverrideBaseConsoleAddress { get; set; }

        [Display(Name = "Enable WebRTC connection")]
        public bool EnableWebRtcConnection { get; set; }

        [Display(Name = "STUN server URL")]
        public string WebRtcStunUrl { get; set; }

        [Display(Name = "TURN server URL")]
        public string WebRtcTurnUrl { get; set; }

        [Display(Name = "TURN username")]
        public string WebRtcTurnUsername { get; set; }

        /// <summary>
        /// DataType.Password makes the editor render a password input, so the TURN credential is
        /// masked on the form.
        /// </summary>
        [Display(Name = "TURN credential")]
        [DataType(DataType.Password)]
        public string WebRtcTurnCredential { get; set; }
    }
}
