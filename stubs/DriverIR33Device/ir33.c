/*
 * Stand-in for DRIVER_E2PKEY_ir33.dll, the library behind 007 DriverIR33: the ir33 controller
 * and its E2P programming key. Built with stubs/ControllerSim/controller.c (the simulation).
 * Ids match 003's shipped 2CF/ir33_23_147.2cf: firmware 23 ("2.3"), hardware 147.
 * Protocols: 1 = device (Modbus), 4 = E2P programming key. Source types (SetSourceType):
 * 0 = TXT model (the template named by SetFilename/OpenFile/SaveFile), 1 = key, 2 = device;
 * with no source type the protocol decides. Device: 1 set; key and model: 8 named sets.
 * The driver imports its link callback entry as _Raw_Set_Msg_Callback.
 */
#include "../ControllerSim/controller.h"

static int target(int protocol, int source)
{
    switch (source) {
    case 0:
        return MEM_FILE;
    case 1:
        return MEM_KEY;
    case 2:
        return MEM_DEVICE;
    default:
        return protocol == 1 ? MEM_DEVICE : protocol == 4 ? MEM_KEY : -1;
    }
}

const family_t FAMILY = {
    .name = "ir33",
    .fw = 23, .hw = 147, .db = 0,
    .driver_version = 123, .converter_version = 10, .manifest = 10,
    .protocols = (1u << 1) | (1u << 4),
    .sets = { 1, 8, 8 },
    .virtualization = 0,
    .device_address = 1,
    .target = target,
};

EXPORT void _Raw_Set_Msg_Callback(link_callback cb) { ctl_set_msg_callback(cb); }
