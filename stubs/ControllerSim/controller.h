/*
 * Stand-in for the controllers behind the four commissioning driver libraries
 * (Commissioning_EvdEvo.dll, DRIVER_E2PKEY_ir33.dll, Commissioning_MPXPro.dll,
 * Commissioning_PJEZ.dll): the shared simulation that each family's library is built from.
 * Each family file (stubs/Driver<Family>Device/) fills in one family_t: the ids that match
 * the family's shipped .2cf, its protocols, its configuration sets and which memory
 * (device, programming key, model file) a protocol and source type reach.
 */
#ifndef CONTROLLER_H
#define CONTROLLER_H

#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

/* The memories a driver can reach. */
enum { MEM_DEVICE = 0, MEM_KEY = 1, MEM_FILE = 2, MEM_COUNT = 3 };

/* Status codes the drivers' callers test (0 = OK). */
enum {
    ST_OK = 0,
    ST_NOT_INITIALISED = 1, /* no protocol chosen yet */
    ST_NOT_AVAILABLE = 3,   /* service or protocol the family lacks */
    ST_OFFLINE = 5,         /* nothing connected, or no device at that address */
    ST_INTERNAL = 8,        /* the template file could not be written */
    ST_BAD_RESPONSE = 9,    /* the controller refused the request: bad address, set, file, checksum */
    ST_NO_PORT = 12         /* no port name given */
};

typedef struct {
    const char *name;
    uint16_t fw, hw, db;          /* identity; must match the family's shipped .2cf */
    uint16_t driver_version;      /* shown as "12.3" for 123 */
    uint16_t converter_version;
    uint16_t manifest;
    uint32_t protocols;           /* bit n set: Set_Communication_Protocol(n) accepted */
    uint8_t sets[MEM_COUNT];      /* configuration sets of each memory; 0 = the family lacks it */
    int virtualization;           /* the device can virtualize variables */
    uint16_t device_address;      /* lan address the simulated device answers at */
    /* Which memory the protocol and the source type (-1 = not set) reach, or -1. */
    int (*target)(int protocol, int source);
} family_t;

extern const family_t FAMILY;

typedef void (*link_callback)(uint16_t state);
void ctl_set_msg_callback(link_callback cb);

#endif
