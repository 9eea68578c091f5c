/*
 * Stand-in for Commissioning_EvdEvo.dll, the library behind 006 DriverEvdEvo: the EVD evolution
 * valve driver it talks to. Built with stubs/ControllerSim/controller.c (the simulation).
 * Ids match 002's shipped 2CF/evdevo_12_172.2cf: firmware 12 ("1.2"), hardware 172.
 * Protocols: 1 = RS485 device, 5 = model file (the template named by SetFilename),
 * 7 = tLAN device. No programming key. One configuration set. Virtualization.
 */
#include "../ControllerSim/controller.h"

static int target(int protocol, int source)
{
    (void)source;
    switch (protocol) {
    case 1:
    case 7:
        return MEM_DEVICE;
    case 5:
        return MEM_FILE;
    default:
        return -1;
    }
}

const family_t FAMILY = {
    .name = "EVD evolution",
    .fw = 12, .hw = 172, .db = 0,
    .driver_version = 101, .converter_version = 10, .manifest = 10,
    .protocols = (1u << 1) | (1u << 5) | (1u << 7),
    .sets = { 1, 0, 1 },
    .virtualization = 1,
    .device_address = 1,
    .target = target,
};
