/*
 * Stand-in for fwulib.dll, the firmware-upload library behind 016's FWULibWrapper.Wrapper (and
 * 020's upload wizard): a simulated serial bus of controllers. The bus (node addresses, firmware,
 * hardware) comes from fwulib.ini beside this library:
 *     ; address range the scan walks, and how many times
 *     first=1
 *     last=207
 *     cycles=3
 *     node=1,205,150,3,4    (address,firmware,hardware type[,the protocols it answers on: the
 *                           wrapper's PROTOCOLS, 1 RS485, 2 tLAN, 3 and 4 their MPXPro forms])
 * Ports are names only (a number): nothing opens a port. The scan runs on the library's own
 * thread and calls the device-found callback once for each node it finds (Get_ScanStatus: the node
 * and cycle being scanned, cycles from 0; once done, cycle = cycles and node 0); an upload runs on its
 * own thread, reports its progress through Get_ServiceStatus and then gives each node the file's
 * firmware. A firmware file is plain text and must begin with the line "FWU FIRMWARE":
 *     FWU FIRMWARE
 *     fw=206
 *     hw=150,MPXPRO full    (up to 3 hardware types it is for, with their descriptions)
 *     from=204              (the firmware versions it can upgrade, the compatibility list)
 *     ; comment
 *     S1130000...           (any other line is a record of the image, sent one by one)
 * Any other file is refused (BAD_FILE_FORMAT).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_NODES 256
#define PATH_LEN 1024

/* Return codes of every call (the wrapper's RAW_ERRORS). */
enum { RAW_OK = 0, RAW_STARTED = 1, RAW_ERROR = 2, RAW_BUSY = 3, RAW_END_OF_LIST = 4 };
/* Results and services reported by Get_ServiceStatus. */
enum {
    RETVAL_OK = 1, RETVAL_DLL_BUSY = 12, FILE_READ_ERROR = 16, NO_TYPE_CODES = 18,
    PROTOCOL_NOT_CONNECTED = 33, SERIAL_PORT_NOT_AVAILABLE = 34, LIST_NOT_PRESENT = 36,
    NODE_REJECTED = 37, NOT_IN_LIST = 38, PROTOCOL_UNKNOWN = 40, BAD_FILE_FORMAT = 1066
};
enum {
    SRV_CONNECT = 1, SRV_DISCONNECT = 2, SRV_GET_FW_INFO = 3, SRV_SET_FW_FILENAME = 4,
    SRV_GET_NODE_INFO = 7, SRV_COLLECT_VERSION = 8, SRV_ADD_DEVICE = 9, SRV_FORCE_ADD_DEVICE = 10,
    SRV_UPLOAD_FW = 11, SRV_GET_SCAN_STATUS = 13
};

#pragma pack(push, 1)
typedef struct { uint32_t lan_addr, fw_version, hw_type; uint8_t code_err; } node_info;
typedef struct {
    uint32_t fw_version, nHwTypes, hw_types[3];
    char description1[50], description2[50], description3[50];
} fw_info;
#pragma pack(pop)

typedef void (*device_found)(node_info info);

typedef struct { int address; uint32_t fw, hw; int found, selected, protocols; } node_t;
typedef struct { fw_info info; uint16_t from[64]; int from_count, records; } firmware_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static node_t nodes[MAX_NODES];
static int node_count, first_address = 1, last_address = 207, cycles = 3, loaded;
static int connected, protocol = -1, compat_cursor, collect_cursor;
static char fw_file[PATH_LEN];
static device_found callback;
static unsigned generation; /* a new scan or a disconnect ends the running scan/upload */
static uint16_t scan_node, scan_cycle, first_scan_done;
static uint16_t service, result = RETVAL_OK, progress = 100;
static int uploading; /* the service status is the upload's until it ends */
static int targets[MAX_NODES], target_count; /* the nodes added for the upload */

static uint16_t finish(int srv, uint16_t res, uint16_t ret)
{
    if (!uploading) {
        service = (uint16_t)srv;
        result = res;
        progress = 100;
    }
    pthread_mutex_unlock(&lock);
    return ret;
}

/* Reads fwulib.ini beside this library, once. */
static void load_settings(void)
{
    if (loaded)
        return;
    loaded = 1;
    Dl_info me;
    char path[PATH_LEN] = "fwulib.ini";
    if (dladdr((void *)load_settings, &me) && me.dli_fname) {
        snprintf(path, sizeof path, "%s", me.dli_fname);
        char *slash = strrchr(path, '/');
        snprintf(slash ? slash + 1 : path, sizeof path - (slash ? (size_t)(slash + 1 - path) : 0), "fwulib.ini");
    }
    FILE *f = fopen(path, "r");
    if (!f)
        return;
    char line[256];
    while (fgets(line, sizeof line, f)) {
        int a;
        unsigned fw, hw;
        int p[4], fields = sscanf(line, "node=%d,%u,%u,%d,%d,%d,%d", &a, &fw, &hw, &p[0], &p[1], &p[2], &p[3]);
        if (fields >= 3 && node_count < MAX_NODES) {
            node_t n = { a, fw, hw, 0, 0, 0 };
            for (int i = 0; i < fields - 3; i++)
                n.protocols |= 1 << (p[i] & 7);
            nodes[node_count++] = n;
        } else if (sscanf(line, "first=%d", &a) == 1) {
            first_address = a;
        } else if (sscanf(line, "last=%d", &a) == 1) {
            last_address = a;
        } else if (sscanf(line, "cycles=%d", &a) == 1) {
            cycles = a;
        }
    }
    fclose(f);
}

/* The node at that address, if it answers on the protocol set (one that lists none, on any). */
static node_t *node_at(int address)
{
    for (int i = 0; i < node_count; i++)
        if (nodes[i].address == address
            && (!nodes[i].protocols || (protocol >= 0 && (nodes[i].protocols >> protocol & 1))))
            return &nodes[i];
    return NULL;
}

static void path_from_utf16(const uint16_t *text, char *out, size_t size)
{
    size_t n = 0;
    for (; text && *text && n + 4 < size; text++) {
        uint32_t c = *text == '\\' ? '/' : *text;
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
}

/* Reads a firmware file; returns 0 or the result code that refuses it. */
static uint16_t read_firmware(const char *path, firmware_t *fw)
{
    memset(fw, 0, sizeof *fw);
    FILE *f = fopen(path, "r");
    if (!f)
        return FILE_READ_ERROR;
    char line[512];
    if (!fgets(line, sizeof line, f) || strncmp(line, "FWU FIRMWARE", 12) != 0
        || (line[12] != '\r' && line[12] != '\n' && line[12] != 0)) {
        fclose(f);
        return BAD_FILE_FORMAT;
    }
    int version = 0;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        unsigned v;
        int n = 0;
        if (line[0] == 0 || line[0] == ';') {
            continue;
        } else if (sscanf(line, "fw=%u", &v) == 1) {
            fw->info.fw_version = v;
            version = 1;
        } else if (sscanf(line, "hw=%u,%n", &v, &n) == 1 && fw->info.nHwTypes < 3) {
            char *d = fw->info.nHwTypes == 0 ? fw->info.description1
                    : fw->info.nHwTypes == 1 ? fw->info.description2 : fw->info.description3;
            if (n > 0)
                snprintf(d, 50, "%s", line + n);
            fw->info.hw_types[fw->info.nHwTypes++] = v;
        } else if (sscanf(line, "from=%u", &v) == 1 && fw->from_count < 64) {
            fw->from[fw->from_count++] = (uint16_t)v;
        } else {
            fw->records++;
        }
    }
    fclose(f);
    if (!version)
        return BAD_FILE_FORMAT;
    return fw->info.nHwTypes ? 0 : NO_TYPE_CODES;
}

static void pause_a_moment(void)
{
    struct timespec t = { 0, 1000000 }; /* a bus step: 1 ms */
    nanosleep(&t, NULL);
}

/* ---- link -------------------------------------------------------------------------------- */

EXPORT uint16_t Raw_Set_Communication_Protocol(uint16_t id)
{
    pthread_mutex_lock(&lock);
    if (id > 4) /* IRDA, Bluetooth and the E2P key don't reach this bus */
        return finish(0, PROTOCOL_UNKNOWN, RAW_ERROR);
    protocol = id;
    return finish(0, RETVAL_OK, RAW_OK);
}

EXPORT uint16_t Raw_Connect_Device(uint8_t port, uint16_t baud, uint8_t parity, uint8_t bits, uint8_t stop)
{
    (void)baud; (void)parity; (void)bits; (void)stop;
    pthread_mutex_lock(&lock);
    load_settings();
    if (port == 0)
        return finish(SRV_CONNECT, SERIAL_PORT_NOT_AVAILABLE, RAW_ERROR);
    connected = 1;
    return finish(SRV_CONNECT, RETVAL_OK, RAW_OK);
}

EXPORT uint16_t Raw_Disconnect_Device(void)
{
    pthread_mutex_lock(&lock);
    connected = 0;
    generation++;
    uploading = 0;
    target_count = 0; /* the nodes added for an upload belong to the connection */
    return finish(SRV_DISCONNECT, RETVAL_OK, RAW_OK);
}

/* ---- firmware file ----------------------------------------------------------------------- */

EXPORT uint16_t Raw_Set_FW_filename(const uint16_t *name)
{
    pthread_mutex_lock(&lock);
    path_from_utf16(name, fw_file, PATH_LEN);
    compat_cursor = 0;
    if (fw_file[0]) {
        FILE *f = fopen(fw_file, "r");
        if (!f)
            return finish(SRV_SET_FW_FILENAME, FILE_READ_ERROR, RAW_ERROR);
        fclose(f);
    }
    return finish(SRV_SET_FW_FILENAME, RETVAL_OK, RAW_OK);
}

EXPORT uint16_t Raw_Get_FW_info(const uint16_t *name, uint8_t *raw)
{
    pthread_mutex_lock(&lock);
    char path[PATH_LEN];
    path_from_utf16(name, path, PATH_LEN);
    firmware_t fw;
    uint16_t refused = read_firmware(path, &fw);
    if (refused)
        return finish(SRV_GET_FW_INFO, refused, RAW_ERROR);
    memcpy(raw, &fw.info, sizeof fw.info);
    return finish(SRV_GET_FW_INFO, RETVAL_OK, RAW_OK);
}

/* The firmware versions the file set by Set_FW_filename can upgrade, one per call. */
EXPORT uint16_t Raw_Get_Compatibility(uint16_t from_head, uint16_t *fw_version)
{
    pthread_mutex_lock(&lock);
    *fw_version = 0;
    firmware_t fw;
    uint16_t refused = read_firmware(fw_file, &fw);
    if (refused)
        return finish(0, refused, RAW_ERROR);
    if (from_head)
        compat_cursor = 0;
    if (compat_cursor >= fw.from_count)
        return finish(0, RETVAL_OK, RAW_END_OF_LIST);
    *fw_version = fw.from[compat_cursor++];
    return finish(0, RETVAL_OK, RAW_OK);
}

/* ---- scan -------------------------------------------------------------------------------- */

EXPORT uint16_t Raw_Set_DeviceFoundEvent(device_found cb)
{
    pthread_mutex_lock(&lock);
    callback = cb;
    pthread_mutex_unlock(&lock);
    return RAW_OK;
}

static void *scan(void *arg)
{
    unsigned mine = (unsigned)(uintptr_t)arg;
    for (int c = 1; c <= cycles; c++) {
        for (int a = first_address; a <= last_address; a++) {
            pthread_mutex_lock(&lock);
            if (generation != mine) {
                pthread_mutex_unlock(&lock);
                return NULL;
            }
            scan_node = (uint16_t)a;
            scan_cycle = (uint16_t)(c - 1); /* cycles count from 0, as the wizard reads them */
            node_t *n = node_at(a);
            device_found cb = NULL;
            node_info info = { 0, 0, 0, 0 };
            if (n && !n->found) {
                n->found = 1;
                info.lan_addr = (uint32_t)a;
                info.fw_version = n->fw;
                info.hw_type = n->hw;
                cb = callback;
            }
            pthread_mutex_unlock(&lock);
            if (cb)
                cb(info);
            pause_a_moment();
        }
        pthread_mutex_lock(&lock);
        if (generation == mine)
            first_scan_done = 1;
        pthread_mutex_unlock(&lock);
    }
    pthread_mutex_lock(&lock);
    if (generation == mine) { /* done: cycle = cycles, no node */
        scan_cycle = (uint16_t)cycles;
        scan_node = 0;
    }
    pthread_mutex_unlock(&lock);
    return NULL;
}

EXPORT uint16_t Raw_Start_Scan(void)
{
    pthread_mutex_lock(&lock);
    if (!connected || protocol < 1)
        return finish(0, PROTOCOL_NOT_CONNECTED, RAW_ERROR);
    unsigned mine = ++generation;
    for (int i = 0; i < node_count; i++)
        nodes[i].found = 0;
    scan_node = scan_cycle = first_scan_done = 0;
    collect_cursor = 0;
    pthread_t t;
    if (pthread_create(&t, NULL, scan, (void *)(uintptr_t)mine) != 0)
        return finish(0, PROTOCOL_NOT_CONNECTED, RAW_ERROR);
    pthread_detach(t);
    return finish(0, RETVAL_OK, RAW_STARTED);
}

EXPORT uint16_t Raw_Get_ScanStatus(uint16_t *node, uint16_t *cycle, uint16_t *done)
{
    pthread_mutex_lock(&lock);
    *node = scan_node;
    *cycle = scan_cycle;
    *done = first_scan_done;
    if (!connected)
        return finish(SRV_GET_SCAN_STATUS, PROTOCOL_NOT_CONNECTED, RAW_ERROR);
    return finish(SRV_GET_SCAN_STATUS, RETVAL_OK, RAW_OK);
}

/* The nodes the last scan found, one per call from the head (first 1) on. */
EXPORT uint16_t Raw_Collect_Version(uint16_t first, uint16_t *end, uint8_t *raw, uint8_t reset, uint8_t *scan_done)
{
    pthread_mutex_lock(&lock);
    if (reset)
        for (int i = 0; i < node_count; i++)
            nodes[i].found = 0;
    if (first)
        collect_cursor = 0;
    *scan_done = (uint8_t)first_scan_done;
    *end = 1;
    while (collect_cursor < node_count && !nodes[collect_cursor].found)
        collect_cursor++;
    if (collect_cursor >= node_count)
        return finish(SRV_COLLECT_VERSION, RETVAL_OK, RAW_END_OF_LIST);
    node_t *n = &nodes[collect_cursor++];
    node_info info = { (uint32_t)n->address, n->fw, n->hw, 0 };
    memcpy(raw, &info, sizeof info);
    int more = 0;
    for (int i = collect_cursor; i < node_count; i++)
        more |= nodes[i].found;
    *end = (uint16_t)!more;
    return finish(SRV_COLLECT_VERSION, RETVAL_OK, RAW_OK);
}

EXPORT uint16_t Raw_Get_Node_Info(int address, uint8_t *raw)
{
    pthread_mutex_lock(&lock);
    node_t *n = node_at(address);
    if (!connected)
        return finish(SRV_GET_NODE_INFO, PROTOCOL_NOT_CONNECTED, RAW_ERROR);
    if (!n)
        return finish(SRV_GET_NODE_INFO, NOT_IN_LIST, RAW_ERROR);
    node_info info = { (uint32_t)address, n->fw, n->hw, 0 };
    memcpy(raw, &info, sizeof info);
    return finish(SRV_GET_NODE_INFO, RETVAL_OK, RAW_OK);
}

/* ---- upload ------------------------------------------------------------------------------ */


static int add_target(int address)
{
    for (int i = 0; i < target_count; i++)
        if (targets[i] == address)
            return 1;
    if (target_count == MAX_NODES)
        return 0;
    targets[target_count++] = address;
    return 1;
}

/* A node the scan found. */
EXPORT uint16_t Raw_Add_Device(int address)
{
    pthread_mutex_lock(&lock);
    node_t *n = node_at(address);
    if (!n || !n->found)
        return finish(SRV_ADD_DEVICE, NOT_IN_LIST, RAW_ERROR);
    return add_target(address) ? finish(SRV_ADD_DEVICE, RETVAL_OK, RAW_OK)
                                   : finish(SRV_ADD_DEVICE, NOT_IN_LIST, RAW_ERROR);
}

/* Any address, found or not (a node added by hand). */
EXPORT uint16_t Raw_Force_Add_Device(int address)
{
    pthread_mutex_lock(&lock);
    if (address < 1 || address > 255)
        return finish(SRV_FORCE_ADD_DEVICE, NOT_IN_LIST, RAW_ERROR);
    return add_target(address) ? finish(SRV_FORCE_ADD_DEVICE, RETVAL_OK, RAW_OK)
                                   : finish(SRV_FORCE_ADD_DEVICE, NOT_IN_LIST, RAW_ERROR);
}

EXPORT uint16_t Raw_Remove_Device(int address)
{
    pthread_mutex_lock(&lock);
    for (int i = 0; i < target_count; i++)
        if (targets[i] == address) {
            targets[i] = targets[--target_count];
            return finish(0, RETVAL_OK, RAW_OK);
        }
    return finish(0, NOT_IN_LIST, RAW_ERROR);
}

typedef struct { firmware_t fw; unsigned mine; int list[MAX_NODES]; int count; } upload_t;

static void *upload(void *arg)
{
    upload_t *u = arg;
    int steps = u->fw.records > 0 ? u->fw.records : 20, rejected = 0;
    for (int t = 0; t < u->count; t++) {
        pthread_mutex_lock(&lock);
        node_t *n = node_at(u->list[t]);
        int fits = 0;
        for (uint32_t h = 0; n && h < u->fw.info.nHwTypes; h++)
            fits |= u->fw.info.hw_types[h] == n->hw;
        pthread_mutex_unlock(&lock);
        if (!fits) {
            rejected = 1;
            continue;
        }
        for (int s = 1; s <= steps; s++) {
            pthread_mutex_lock(&lock);
            if (generation != u->mine) {
                pthread_mutex_unlock(&lock);
                free(u);
                return NULL;
            }
            progress = (uint16_t)(((t * steps + s) * 100) / (u->count * steps));
            if (progress == 100)
                progress = 99; /* 100 once the node runs its new firmware */
            pthread_mutex_unlock(&lock);
            pause_a_moment();
        }
        pthread_mutex_lock(&lock);
        n->fw = u->fw.info.fw_version;
        pthread_mutex_unlock(&lock);
    }
    pthread_mutex_lock(&lock);
    if (generation == u->mine) {
        uploading = 0;
        service = SRV_UPLOAD_FW;
        result = rejected ? NODE_REJECTED : RETVAL_OK;
        progress = 100;
    }
    pthread_mutex_unlock(&lock);
    free(u);
    return NULL;
}

/* Starts uploading the file (NULL: the one set by Set_FW_filename) to the nodes added. */
EXPORT uint16_t Raw_Upload_FW(const uint16_t *name)
{
    pthread_mutex_lock(&lock);
    char path[PATH_LEN];
    if (name)
        path_from_utf16(name, path, PATH_LEN);
    else
        snprintf(path, sizeof path, "%s", fw_file);
    if (!connected)
        return finish(SRV_UPLOAD_FW, PROTOCOL_NOT_CONNECTED, RAW_ERROR);
    upload_t *u = malloc(sizeof *u);
    uint16_t refused = read_firmware(path, &u->fw);
    if (refused || target_count == 0) {
        free(u);
        return finish(SRV_UPLOAD_FW, refused ? refused : LIST_NOT_PRESENT, RAW_ERROR);
    }
    memcpy(u->list, targets, sizeof targets);
    u->count = target_count;
    target_count = 0;
    u->mine = ++generation;
    uploading = 1;
    service = SRV_UPLOAD_FW;
    result = RETVAL_DLL_BUSY;
    progress = 0;
    pthread_t t;
    if (pthread_create(&t, NULL, upload, u) != 0) {
        free(u);
        uploading = 0;
        return finish(SRV_UPLOAD_FW, RETVAL_DLL_BUSY, RAW_BUSY);
    }
    pthread_detach(t);
    pthread_mutex_unlock(&lock);
    return RAW_STARTED;
}

EXPORT uint16_t Raw_Get_ServiceStatus(uint16_t *res, uint16_t *srv, uint16_t *percent)
{
    pthread_mutex_lock(&lock);
    *res = result;
    *srv = service;
    *percent = progress;
    pthread_mutex_unlock(&lock);
    return RAW_OK;
}
