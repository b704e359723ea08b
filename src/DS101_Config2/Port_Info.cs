/*
 * Holds a port's ID, name and Mode485 flag, defaulting to -1, empty and false.
 */
using System;
namespace DS101_Config2 {
    class Port_Info {
        public Int16 ID;
        public string Name;
        public Boolean Mode485;
        public Port_Info() {
            ID = -1;
            Name = "";
            Mode485 = false;
        }
    }
}
