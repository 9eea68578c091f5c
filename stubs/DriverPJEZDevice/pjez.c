/*
 * Stand-in for Commissioning_PJEZ.dll, the library behind 009 DriverPJEZ: the easy controller
 * and its programming key. Built with stubs/ControllerSim/controller.c (the simulation).
 * Ids match 005's shipped 2CF/pjez_12_258.2cf: database (and firmware) 12, hardware 258.
 * Protocols: 1 = device, 4 = programming key, 5 = model file (the template named by SetFilename).
 * 8 configuration sets: set 0 the main one, sets 1-7 the EZ sets. The EasyIndex table is kept
 * per memory (Get/Set_EasyIndex, Erase_EasyIndexTable, Set_EasyParamsSetSize). No virtualization.
 */
#include "../ControllerSim/controller.h"

static int target(int protocol, int source)
{
    (void)source;
    switch (protocol) {
    case 1:
        return MEM_DEVICE;
    case 4:
        return MEM_KEY;
    case 5:
        return MEM_FILE;
    default:
        return -1;
    }
}

const family_t FAMILY = {
    .name = "easy",
    .fw = 12, .hw = 258, .db = 12,
    .driver_version = 100, .converter_version = 10, .manifest = 10,
    .protocols = (1u << 1) | (1u << 4) | (1u << 5),
    .sets = { 8, 8, 8 },
    .virtualization = 0,
    .device_address = 1,
    .target = target,
};
