/*
 * Stand-in for Commissioning_MPXPro.dll, the library behind 008 DriverMPXPro: the MPXPRO
 * controller and its programming key. Built with stubs/ControllerSim/controller.c (the simulation).
 * Ids match 004's shipped 2CF/mpxpro_25_150.2cf: firmware 25 ("2.5"), hardware 150.
 * Protocols: 1 = "CPM" device, 4 = "LOCAL". Source types: 0 = FILE, 1 = COM. So 1+0 is the device
 * on RS485, 1+1 the device through tLAN, 4+1 the programming key, 4+0 the model file (the template
 * named by SetFilename/OpenFile). 7 banks (configuration sets) in each. Virtualization.
 */
#include "../ControllerSim/controller.h"

static int target(int protocol, int source)
{
    if (protocol == 1)
        return MEM_DEVICE;
    if (protocol == 4)
        return source == 1 ? MEM_KEY : source == 0 ? MEM_FILE : -1;
    return -1;
}

const family_t FAMILY = {
    .name = "MPXPRO",
    .fw = 25, .hw = 150, .db = 0,
    .driver_version = 115, .converter_version = 10, .manifest = 10,
    .protocols = (1u << 1) | (1u << 4),
    .sets = { 7, 7, 7 },
    .virtualization = 1,
    .device_address = 1,
    .target = target,
};
