/*
 * Holds settings for a multi-select tree control: selected ids, key, control name, the controller
 * and action it uses and a check handler name; Values starts null.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Common
{
    public class MultiSelectTreeVM
    {
        public MultiSelectTreeVM() { }
        public MultiSelectTreeVM(string key)
        {
            Key = key;
        }
        public List<Guid> Values { get; set; }
        public string Key { get; set; }
        public string ControlName { get; set; }
        public string ControllerName { get; set; }
        public string ActionName { get; set; }
        public string OnCheck { get; set; }
    }
}
