/*
 * Lists host connection states. Only Connected carries EnumMember and an empty Display
 * description.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Pelbefen.Shared.Virtualization
{
    public enum VMHostState
    {
        [EnumMember][Display(Description = "")] Connected = 0,
        NotResponding = 1,
        Disconnected = 2,
    }
}
