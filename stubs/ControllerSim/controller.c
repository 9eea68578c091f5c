/*
 * Stand-in for the controller behind a commissioning driver library (the native side of the
 * Raw_* imports of 006-009 Driver.cs). It simulates, in memory, the controller a driver talks to:
 *  - three memories: the device, the programming key and the model template file, each with its
 *    configuration sets; every set is a parameter memory of 32-bit cells addressed as the drivers
 *    address it: (address, bit length, bit position, cell size 8/16/32);
 *  - visibility and the other attributes live at their own addresses in that memory;
 *  - checksums computed over the parameter area at the positions the driver sets, stored on
 *    Flush_Variables/SaveFile and compared by ReadAndVerifyChecksum;
 *  - the model template (SetFilename/OpenFile/SaveFile/Flush_Variables) in a plain text format;
 *  - connect/disconnect with the link-state callback, called from the library's own thread;
 *  - virtualization, configuration set names, access levels and the EasyIndex table.
 * Ports are names only: nothing opens a port. The family (ids, protocols, sets) comes from the
 * family file this is built with. Template format:
 *     ; comment
 *     fw=25
 *     hw=150
 *     db=0
 *     [set 0]
 *     name=Default
 *     8192=40          (address=cell value, decimal; cells not listed are 0)
 *     [easy]
 *     0=12             (position=EasyIndex)
 *     [access]
 *     8192=3           (address=access level set by Set_FunctionType)
 */
#include "controller.h"

#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define CELLS 65536
#define MAX_SETS 8
#define MAX_CHECKSUMS 16
#define MAX_EASY 256
#define MAX_VIRTUAL 64
#define NAME_LEN 64
#define PATH_LEN 1024

typedef struct {
    uint32_t cell[MAX_SETS][CELLS];
    char set_name[MAX_SETS][NAME_LEN];
    uint8_t access[CELLS];
    uint16_t fw, hw, db;
    uint16_t easy[MAX_EASY];
    int easy_count;
} memory_t;

typedef struct { int start, length, address, size; } checksum_t;
typedef struct { int set, address, length, bit; uint32_t own; } virtual_t;

static memory_t memories[MEM_COUNT];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static int initialised;
static int protocol = -1, source = -1;
static int connected, connected_target = -1;
static uint16_t device_address;
static int current_set;
static char filename[PATH_LEN];
static checksum_t checksums[MAX_CHECKSUMS];
static int checksum_count;
static int parameters_set_size, easy_set_size = MAX_EASY * 2, easy_cursor;
static virtual_t virtuals[MAX_VIRTUAL];
static int virtual_count, virtual_on;
static uint32_t loop_value;
static uint8_t loop_length, loop_bit;
static uint16_t last_status;
static link_callback msg_callback;
static void (*offline_callback)(void);
static pthread_t link_thread;
static int link_thread_running;

/* ---- memory ---------------------------------------------------------------------------- */

static void blank(int m)
{
    memset(&memories[m], 0, sizeof(memory_t));
    memories[m].fw = FAMILY.fw;
    memories[m].hw = FAMILY.hw;
    memories[m].db = FAMILY.db;
}

static void init_once(void)
{
    if (initialised)
        return;
    for (int m = 0; m < MEM_COUNT; m++)
        blank(m);
    device_address = FAMILY.device_address;
    initialised = 1;
}

static uint32_t mask(int bits)
{
    return bits >= 32 ? 0xFFFFFFFFu : ((1u << bits) - 1u);
}

static int valid(int address, int length, int bit, int dim)
{
    return address >= 0 && address < CELLS && length >= 1 && length <= 32 && bit >= 0
        && bit + length <= dim && (dim == 8 || dim == 16 || dim == 32);
}

/* The memory reached now, or a status code (negative) when none is. */
static int reach(void)
{
    init_once();
    if (protocol < 0 && source < 0)
        return -ST_NOT_INITIALISED;
    int t = FAMILY.target(protocol, source);
    if (t < 0 || FAMILY.sets[t] == 0)
        return -ST_NOT_AVAILABLE;
    if (t != MEM_FILE && !(connected && connected_target == t))
        return -ST_OFFLINE;
    if (current_set >= FAMILY.sets[t])
        return -ST_BAD_RESPONSE;
    return t;
}

static uint16_t done(uint16_t status)
{
    last_status = status;
    pthread_mutex_unlock(&lock);
    return status;
}

/* Takes the lock and the memory reached now; returns the status when none is. */
#define LOCK_AND_REACH(m)        \
    pthread_mutex_lock(&lock);   \
    int m = reach();             \
    if (m < 0)                   \
        return done((uint16_t)-m)

static uint16_t read_bits(int address, int length, int bit, int dim, uint32_t *value)
{
    LOCK_AND_REACH(m);
    if (!valid(address, length, bit, dim))
        return done(ST_BAD_RESPONSE);
    uint32_t cell = memories[m].cell[current_set][address] & mask(dim);
    *value = (cell >> bit) & mask(length);
    return done(ST_OK);
}

static uint16_t write_bits(int address, int length, int bit, int dim, uint32_t value)
{
    LOCK_AND_REACH(m);
    if (!valid(address, length, bit, dim))
        return done(ST_BAD_RESPONSE);
    uint32_t *cell = &memories[m].cell[current_set][address];
    uint32_t field = mask(length) << bit;
    *cell = ((*cell & ~field) | ((value << bit) & field)) & mask(dim);
    return done(ST_OK);
}

static uint32_t checksum_of(const uint32_t *cells, const checksum_t *c)
{
    uint32_t sum = 0;
    for (int a = c->start; a < c->start + c->length; a++)
        sum += cells[a];
    return sum & mask(c->size * 8);
}

/* Stores every checksum set, in every set of memory m (what the controller does on a commit). */
static void store_checksums(int m)
{
    for (int s = 0; s < FAMILY.sets[m]; s++)
        for (int i = 0; i < checksum_count; i++)
            memories[m].cell[s][checksums[i].address] = checksum_of(memories[m].cell[s], &checksums[i]);
}

/* ---- the template file ------------------------------------------------------------------- */

/* UTF-8 from a UTF-16 string (BSTR or HGlobalUni); a path gets the program's backslashes as '/'. */
static void utf8_from_utf16(const uint16_t *text, char *out, size_t size, int path)
{
    size_t n = 0;
    for (; text && *text && n + 4 < size; text++) {
        uint32_t c = *text;
        if (c >= 0xD800 && c < 0xDC00 && text[1] >= 0xDC00 && text[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (text[1] - 0xDC00);
            text++;
        }
        if (c == '\\' && path)
            c = '/';
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | (c >> 18));
            out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
}

static void path_from_utf16(const uint16_t *text, char *out, size_t size)
{
    utf8_from_utf16(text, out, size, 1);
}

/* UTF-16 from UTF-8, at most room units (characters beyond the basic plane are dropped). */
static void utf16_from_utf8(const char *text, uint16_t *out, size_t room)
{
    const unsigned char *p = (const unsigned char *)text;
    size_t n = 0;
    while (*p && n < room) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- > 0 && (*p & 0xC0) == 0x80)
            c = (c << 6) | (*p++ & 0x3F);
        if (c < 0x10000)
            out[n++] = (uint16_t)c;
    }
    out[n] = 0;
}

/* Loads a template into the file memory; 0 if the file is missing or not a template. */
static int load_template(const char *path)
{
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    memory_t *mem = &memories[MEM_FILE];
    blank(MEM_FILE);
    char line[512];
    int set = -1, section = 0, ids = 0, ok = 1; /* section: 0 header, 1 set, 2 easy, 3 access */
    while (ok && fgets(line, sizeof line, f)) {
        char *p = line + strspn(line, " \t");
        p[strcspn(p, "\r\n")] = 0;
        if (*p == 0 || *p == ';')
            continue;
        unsigned long a, v;
        char name[NAME_LEN];
        if (p[0] == '[') {
            int n;
            if (sscanf(p, "[set %d]", &n) == 1 && n >= 0 && n < MAX_SETS && n < FAMILY.sets[MEM_FILE]) {
                set = n;
                section = 1;
            } else if (strcmp(p, "[easy]") == 0) {
                section = 2;
            } else if (strcmp(p, "[access]") == 0) {
                section = 3;
            } else {
                ok = 0;
            }
        } else if (section == 0 && sscanf(p, "fw=%lu", &v) == 1) {
            mem->fw = (uint16_t)v;
            ids |= 1;
        } else if (section == 0 && sscanf(p, "hw=%lu", &v) == 1) {
            mem->hw = (uint16_t)v;
            ids |= 2;
        } else if (section == 0 && sscanf(p, "db=%lu", &v) == 1) {
            mem->db = (uint16_t)v;
        } else if (section == 1 && sscanf(p, "name=%63[^\n]", name) == 1) {
            strcpy(mem->set_name[set], name);
        } else if (sscanf(p, "%lu=%lu", &a, &v) == 2 && section != 0) {
            if (section == 1 && a < CELLS)
                mem->cell[set][a] = (uint32_t)v;
            else if (section == 2 && a < MAX_EASY && (int)a == mem->easy_count)
                mem->easy[mem->easy_count++] = (uint16_t)v;
            else if (section == 3 && a < CELLS)
                mem->access[a] = (uint8_t)v;
            else
                ok = 0;
        } else {
            ok = 0;
        }
    }
    fclose(f);
    if (!ok || ids != 3) {
        blank(MEM_FILE);
        return 0;
    }
    return 1;
}

static int save_template(const char *path)
{
    FILE *f = fopen(path, "w");
    if (!f)
        return 0;
    memory_t *mem = &memories[MEM_FILE];
    fprintf(f, "; %s model template, in the plain format of the controller stand-in (stubs/ControllerSim)\nfw=%u\nhw=%u\ndb=%u\n", FAMILY.name, mem->fw, mem->hw, mem->db);
    for (int s = 0; s < FAMILY.sets[MEM_FILE]; s++) {
        fprintf(f, "[set %d]\n", s);
        if (mem->set_name[s][0])
            fprintf(f, "name=%s\n", mem->set_name[s]);
        for (int a = 0; a < CELLS; a++)
            if (mem->cell[s][a])
                fprintf(f, "%d=%u\n", a, mem->cell[s][a]);
    }
    if (mem->easy_count) {
        fprintf(f, "[easy]\n");
        for (int i = 0; i < mem->easy_count; i++)
            fprintf(f, "%d=%u\n", i, mem->easy[i]);
    }
    int any = 0;
    for (int a = 0; a < CELLS; a++)
        if (mem->access[a])
            fprintf(f, "%s%d=%u\n", any++ ? "" : "[access]\n", a, mem->access[a]);
    return fclose(f) == 0;
}

/* ---- the link and its callback ---------------------------------------------------------- */

typedef struct {
    link_callback cb;
    void (*offline)(void);
    uint16_t state;
    pthread_t before;
    int wait_before;
} link_event;

static void *deliver(void *arg)
{
    link_event *e = arg;
    if (e->wait_before)
        pthread_join(e->before, NULL); /* the change before this one is reported first */
    if (e->cb)
        e->cb(e->state);
    if (e->state == 0 && e->offline)
        e->offline();
    free(e);
    return NULL;
}

/* Reports the link state from the library's own thread, in the order the changes happened.
   Called with the lock held. */
static void report_link(uint16_t state)
{
    link_event *e = malloc(sizeof *e);
    e->cb = msg_callback;
    e->offline = offline_callback;
    e->state = state;
    e->before = link_thread;
    e->wait_before = link_thread_running;
    if (pthread_create(&link_thread, NULL, deliver, e) == 0) {
        link_thread_running = 1;
    } else {
        if (e->wait_before)
            pthread_join(e->before, NULL);
        link_thread_running = 0;
        free(e);
    }
}

/* Once a new callback is set, the old one is called no more: pending reports are waited for. */
void ctl_set_msg_callback(link_callback cb)
{
    pthread_mutex_lock(&lock);
    int wait = link_thread_running && !pthread_equal(pthread_self(), link_thread);
    pthread_t last = link_thread;
    if (wait)
        link_thread_running = 0;
    msg_callback = cb;
    pthread_mutex_unlock(&lock);
    if (wait)
        pthread_join(last, NULL);
}

EXPORT void Raw_Set_Msg_Callback(link_callback cb) { ctl_set_msg_callback(cb); }

EXPORT void Raw_Offline_Callback(void (*cb)(void))
{
    pthread_mutex_lock(&lock);
    offline_callback = cb;
    pthread_mutex_unlock(&lock);
}

/* ---- exports: library and link -------------------------------------------------------- */

EXPORT void Raw_InitDLL(void)
{
    pthread_mutex_lock(&lock);
    init_once();
    protocol = source = -1;
    connected = 0;
    current_set = 0;
    checksum_count = 0;
    virtual_count = virtual_on = 0;
    pthread_mutex_unlock(&lock);
}

EXPORT void Raw_Set_LogFilename(const void *name) { (void)name; /* the stand-in keeps no log */ }

EXPORT uint16_t Raw_Get_Driver_Version(uint16_t *v) { *v = FAMILY.driver_version; return ST_OK; }
EXPORT uint16_t Raw_Get_Converter_Version(uint16_t *v) { *v = FAMILY.converter_version; return ST_OK; }

EXPORT int Raw_Is_Communication_Protocol_Available(uint16_t id)
{
    return id < 32 && (FAMILY.protocols >> id) & 1;
}

/* Services 0-4 driver, 100s variables, 200s virtualization; the stand-in has no others. */
EXPORT int Raw_Is_Service_Available(uint16_t service, uint16_t id)
{
    if (!Raw_Is_Communication_Protocol_Available(id))
        return 0;
    return service < 200 || (service < 300 && FAMILY.virtualization);
}

EXPORT uint16_t Raw_Get_ServiceStatus(uint16_t *result, uint16_t *service, uint16_t *progress)
{
    *result = last_status;
    *service = 0;
    *progress = 100;
    return ST_OK;
}

EXPORT uint16_t Raw_Set_Communication_Protocol(uint16_t id)
{
    pthread_mutex_lock(&lock);
    init_once();
    if (!Raw_Is_Communication_Protocol_Available(id))
        return done(ST_NOT_AVAILABLE);
    protocol = id;
    source = -1; /* a source type, where the family has them, is chosen anew */
    return done(ST_OK);
}

EXPORT uint16_t Raw_SetSourceType(uint16_t type)
{
    pthread_mutex_lock(&lock);
    init_once();
    if (FAMILY.target(protocol, type) < 0)
        return done(ST_NOT_AVAILABLE);
    source = type;
    current_set = 0;
    return done(ST_OK);
}

EXPORT uint16_t Raw_Connect_Device(const uint16_t *port, const void *password, uint16_t size,
                                   uint16_t count, uint32_t lanaddr, uint32_t baud)
{
    (void)password; (void)size; (void)count; (void)baud;
    pthread_mutex_lock(&lock);
    init_once();
    if (protocol < 0)
        return done(ST_NOT_INITIALISED);
    int t = FAMILY.target(protocol, source);
    if (t < 0 || FAMILY.sets[t] == 0)
        return done(ST_NOT_AVAILABLE);
    current_set = 0;
    if (t == MEM_FILE) {
        /* The template named by SetFilename is the device; a missing one starts blank. */
        if (!filename[0])
            return done(ST_BAD_RESPONSE);
        if (!load_template(filename))
            blank(MEM_FILE);
        connected = 1;
        connected_target = t;
        return done(ST_OK);
    }
    if (!port || !port[0])
        return done(ST_NO_PORT);
    if (t == MEM_DEVICE && lanaddr != 0 && lanaddr != device_address)
        return done(ST_OFFLINE);
    connected = 1;
    connected_target = t;
    report_link(1);
    return done(ST_OK);
}

EXPORT uint16_t Raw_Disconnect_Device(uint32_t lanaddr, int force)
{
    (void)lanaddr; (void)force;
    pthread_mutex_lock(&lock);
    if (connected && connected_target != MEM_FILE)
        report_link(0);
    connected = 0;
    connected_target = -1;
    return done(ST_OK);
}

/* The tool has written the device's network address: it talks to the device at that one now. */
EXPORT uint16_t Raw_Select_Device(uint32_t lanaddr)
{
    pthread_mutex_lock(&lock);
    int m = reach();
    if (m != MEM_DEVICE)
        return done(m < 0 ? (uint16_t)-m : ST_NOT_AVAILABLE);
    device_address = (uint16_t)lanaddr;
    return done(ST_OK);
}

EXPORT uint16_t Raw_Loopback_Set(uint32_t value, uint8_t length, uint8_t bit)
{
    if (length < 1 || length > 32 || bit + length > 32)
        return ST_BAD_RESPONSE;
    loop_value = value & mask(length);
    loop_length = length;
    loop_bit = bit;
    return ST_OK;
}

EXPORT uint16_t Raw_Loopback_Get(uint32_t *value, uint8_t *length, uint8_t *bit)
{
    *value = loop_value;
    *length = loop_length;
    *bit = loop_bit;
    return ST_OK;
}

EXPORT uint16_t Raw_Set_OperationMode(uint16_t watchdog) { (void)watchdog; return ST_OK; }
EXPORT uint16_t Raw_Stop_Application(void) { return ST_NOT_AVAILABLE; }
EXPORT uint16_t Raw_Step_Application(void) { return ST_NOT_AVAILABLE; }
EXPORT uint16_t Raw_Restart_Application(void) { return ST_NOT_AVAILABLE; }

/* ---- exports: identity -------------------------------------------------------------------- */

static uint16_t identity(int which, uint16_t *v)
{
    LOCK_AND_REACH(m);
    *v = which == 0 ? memories[m].fw : which == 1 ? memories[m].hw : memories[m].db;
    return done(ST_OK);
}

EXPORT uint16_t Raw_Get_Firmware_Version(uint16_t *v) { return identity(0, v); }
EXPORT uint16_t Raw_Get_Hardware_Type(uint16_t *v) { return identity(1, v); }
EXPORT uint16_t Raw_Get_Database_Version(uint16_t *v) { return identity(2, v); }
EXPORT uint16_t Raw_Get_Firmware_Manifest(uint16_t *v) { *v = FAMILY.manifest; return ST_OK; }

/* Info 1 = hardware type, 2 = firmware, 3 = database: the identity a new template is given. */
EXPORT uint16_t Raw_Add_DeviceInfo(uint16_t type, uint32_t value)
{
    pthread_mutex_lock(&lock);
    init_once();
    memory_t *mem = &memories[MEM_FILE];
    if (type == 1)
        mem->hw = (uint16_t)value;
    else if (type == 2)
        mem->fw = (uint16_t)value;
    else if (type == 3)
        mem->db = (uint16_t)value;
    else
        return done(ST_NOT_AVAILABLE);
    return done(ST_OK);
}

/* ---- exports: variables and attributes -------------------------------------------------- */

EXPORT uint16_t Raw_Get_VariableEx(int32_t a, uint8_t len, uint8_t bit, uint8_t dim, uint32_t *v)
{
    return read_bits(a, len, bit, dim, v);
}

EXPORT uint16_t Raw_Set_VariableEx(int32_t a, uint8_t len, uint8_t bit, uint8_t dim, uint32_t v)
{
    return write_bits(a, len, bit, dim, v);
}

EXPORT uint16_t Raw_Get_Variable(int32_t a, uint8_t len, uint8_t bit, uint32_t *v)
{
    return read_bits(a, len, bit, 32, v);
}

EXPORT uint16_t Raw_Set_Variable(int32_t a, uint8_t len, uint8_t bit, uint32_t v)
{
    return write_bits(a, len, bit, 32, v);
}

EXPORT uint16_t Raw_Get_Sampled_Variable(int32_t a, uint8_t len, uint8_t bit, uint32_t *v)
{
    return read_bits(a, len, bit, 32, v);
}

EXPORT uint16_t Raw_Sampled_Variable_Control(uint8_t status)
{
    return status >= 1 && status <= 3 ? ST_OK : ST_NOT_AVAILABLE;
}

EXPORT uint16_t Raw_Get_Visibility(int32_t a, uint8_t len, uint8_t bit, uint16_t *v)
{
    uint32_t value = 0;
    uint16_t st = read_bits(a, len, bit, 32, &value);
    *v = (uint16_t)value;
    return st;
}

EXPORT uint16_t Raw_Set_Visibility(int32_t a, uint8_t len, uint8_t bit, uint16_t v)
{
    return write_bits(a, len, bit, 32, v);
}

EXPORT uint16_t Raw_Get_Attribute(int32_t a, uint8_t len, uint8_t bit, uint16_t *v)
{
    return Raw_Get_Visibility(a, len, bit, v);
}

EXPORT uint16_t Raw_Set_Attribute(int32_t a, uint8_t len, uint8_t bit, uint16_t v)
{
    return write_bits(a, len, bit, 32, v);
}

EXPORT uint16_t Raw_Set_FunctionType(int32_t a, uint8_t len, uint8_t bit, uint8_t level)
{
    LOCK_AND_REACH(m);
    if (!valid(a, len, bit, 32))
        return done(ST_BAD_RESPONSE);
    memories[m].access[a] = level;
    return done(ST_OK);
}

/* The controller commits what was written: checksums are stored, a template is saved. */
EXPORT uint16_t Raw_Flush_Variables(void)
{
    LOCK_AND_REACH(m);
    store_checksums(m);
    if (m == MEM_FILE && !save_template(filename))
        return done(ST_INTERNAL);
    return done(ST_OK);
}

/* ---- exports: configuration sets and checksums ------------------------------------------ */

EXPORT uint16_t Raw_Get_Num_ConfigSet(uint8_t *n)
{
    pthread_mutex_lock(&lock);
    int keep = current_set;
    current_set = 0;
    int m = reach();
    current_set = keep;
    *n = m < 0 ? 0 : FAMILY.sets[m];
    return done(m < 0 ? (uint16_t)-m : ST_OK);
}

EXPORT uint16_t Raw_Set_Current_ConfigSet(uint8_t index)
{
    pthread_mutex_lock(&lock);
    int keep = current_set;
    current_set = 0;
    int m = reach();
    if (m < 0 || index >= FAMILY.sets[m]) {
        current_set = keep;
        return done(m < 0 ? (uint16_t)-m : ST_BAD_RESPONSE);
    }
    current_set = index;
    return done(ST_OK);
}

EXPORT uint16_t Raw_Set_ConfigSet_Name(uint8_t index, const uint16_t *name)
{
    LOCK_AND_REACH(m);
    if (index >= FAMILY.sets[m] || !name)
        return done(ST_BAD_RESPONSE);
    utf8_from_utf16(name, memories[m].set_name[index], NAME_LEN, 0);
    return done(ST_OK);
}

/* Writes the name into the caller's buffer, never longer than the text the buffer held. */
EXPORT uint16_t Raw_Get_ConfigSet_Name(uint8_t index, uint16_t *name)
{
    LOCK_AND_REACH(m);
    if (index >= FAMILY.sets[m] || !name)
        return done(ST_BAD_RESPONSE);
    size_t room = 0;
    while (name[room])
        room++;
    utf16_from_utf8(memories[m].set_name[index], name, room);
    return done(ST_OK);
}

EXPORT void Raw_Set_ParametersSetSize(int32_t len) { parameters_set_size = len; }

EXPORT uint16_t Raw_Set_Checksum_Position(int32_t start, int32_t length, int32_t address, uint8_t size)
{
    pthread_mutex_lock(&lock);
    if (checksum_count == MAX_CHECKSUMS || start < 0 || length < 1 || start + length > CELLS
        || address < 0 || address >= CELLS || size < 1 || size > 4)
        return done(ST_BAD_RESPONSE);
    checksum_t c = { start, length, address, size };
    checksums[checksum_count++] = c;
    return done(ST_OK);
}

EXPORT uint16_t Raw_Reset_Checksum_Position(void)
{
    pthread_mutex_lock(&lock);
    checksum_count = 0;
    return done(ST_OK);
}

EXPORT uint16_t Raw_ReadAndVerifyChecksum(void)
{
    LOCK_AND_REACH(m);
    const uint32_t *cells = memories[m].cell[current_set];
    for (int i = 0; i < checksum_count; i++)
        if ((cells[checksums[i].address] & mask(checksums[i].size * 8)) != checksum_of(cells, &checksums[i]))
            return done(ST_BAD_RESPONSE);
    return done(ST_OK);
}

/* ---- exports: the template file ---------------------------------------------------------- */

EXPORT uint16_t Raw_Set_FileName(const uint16_t *path)
{
    pthread_mutex_lock(&lock);
    init_once();
    if (!path || !path[0])
        return done(ST_BAD_RESPONSE);
    path_from_utf16(path, filename, PATH_LEN);
    FILE *f = fopen(filename, "r");
    if (!f) {
        blank(MEM_FILE); /* a new template */
        return done(ST_OK);
    }
    fclose(f);
    return done(load_template(filename) ? ST_OK : ST_BAD_RESPONSE);
}

EXPORT uint16_t Raw_OpenFile(const uint16_t *path)
{
    pthread_mutex_lock(&lock);
    init_once();
    char p[PATH_LEN];
    path_from_utf16(path, p, PATH_LEN);
    if (!load_template(p))
        return done(ST_BAD_RESPONSE);
    strcpy(filename, p);
    current_set = 0;
    return done(ST_OK);
}

EXPORT uint16_t Raw_SaveFile(const uint16_t *path)
{
    pthread_mutex_lock(&lock);
    init_once();
    char p[PATH_LEN];
    path_from_utf16(path, p, PATH_LEN);
    store_checksums(MEM_FILE);
    return done(save_template(p) ? ST_OK : ST_INTERNAL);
}

/* ---- exports: virtualization --------------------------------------------------------------- */

static void restore(const virtual_t *v)
{
    uint32_t *cell = &memories[MEM_DEVICE].cell[v->set][v->address];
    uint32_t field = mask(v->length) << v->bit;
    *cell = (*cell & ~field) | (v->own << v->bit);
}

/* type 1: the tool's value replaces the device's own one; 0: the device's own value is back. */
EXPORT uint16_t Raw_Set_VirtualizationEx(int32_t a, uint8_t len, uint8_t bit, uint16_t type)
{
    pthread_mutex_lock(&lock);
    if (!FAMILY.virtualization)
        return done(ST_NOT_AVAILABLE);
    int m = reach();
    if (m != MEM_DEVICE)
        return done(m < 0 ? (uint16_t)-m : ST_NOT_AVAILABLE);
    if (!valid(a, len, bit, 32) || type > 1)
        return done(ST_BAD_RESPONSE);
    int i = 0;
    while (i < virtual_count && !(virtuals[i].set == current_set && virtuals[i].address == a && virtuals[i].bit == bit))
        i++;
    if (type == 1 && i == virtual_count) {
        if (virtual_count == MAX_VIRTUAL)
            return done(ST_BAD_RESPONSE);
        virtual_t v = { current_set, a, len, bit, (memories[MEM_DEVICE].cell[current_set][a] >> bit) & mask(len) };
        virtuals[virtual_count++] = v;
    } else if (type == 0 && i < virtual_count) {
        restore(&virtuals[i]);
        virtuals[i] = virtuals[--virtual_count];
    }
    return done(ST_OK);
}

/* 1 = on, 2 = off (the device's own values come back), 3 = off and the list cleared. */
EXPORT uint16_t Raw_Virtualized_Variable_Control(uint8_t status)
{
    pthread_mutex_lock(&lock);
    if (!FAMILY.virtualization)
        return done(ST_NOT_AVAILABLE);
    if (status < 1 || status > 3)
        return done(ST_BAD_RESPONSE);
    if (status == 1 && !virtual_on)
        for (int i = 0; i < virtual_count; i++)
            virtuals[i].own = (memories[MEM_DEVICE].cell[virtuals[i].set][virtuals[i].address] >> virtuals[i].bit) & mask(virtuals[i].length);
    if (status != 1 && virtual_on)
        for (int i = 0; i < virtual_count; i++)
            restore(&virtuals[i]);
    if (status == 3)
        virtual_count = 0;
    virtual_on = status == 1 || status == 3;
    return done(ST_OK);
}

/* ---- exports: EasyIndex table ------------------------------------------------------------ */

EXPORT void Raw_Set_EasyParamsSetSize(int32_t bytes)
{
    easy_set_size = bytes < 0 ? 0 : bytes > MAX_EASY * 2 ? MAX_EASY * 2 : bytes;
}

EXPORT uint16_t Raw_Erase_EasyIndexTable(void)
{
    LOCK_AND_REACH(m);
    memories[m].easy_count = 0;
    return done(ST_OK);
}

/* start 1 restarts at the table's head; each call adds the next entry. */
EXPORT uint16_t Raw_Set_EasyIndex(uint16_t start, uint16_t index)
{
    LOCK_AND_REACH(m);
    if (start)
        memories[m].easy_count = 0;
    if (memories[m].easy_count >= easy_set_size / 2)
        return done(ST_BAD_RESPONSE);
    memories[m].easy[memories[m].easy_count++] = index;
    return done(ST_OK);
}

/* start 1 reads the head; each later call the next entry; past the end the device refuses (9). */
EXPORT uint16_t Raw_Get_EasyIndex(uint16_t start, uint16_t *index)
{
    pthread_mutex_lock(&lock);
    *index = 0;
    int m = reach();
    if (m < 0)
        return done((uint16_t)-m);
    if (start)
        easy_cursor = 0;
    if (easy_cursor >= memories[m].easy_count || easy_cursor >= easy_set_size / 2)
        return done(ST_BAD_RESPONSE);
    *index = memories[m].easy[easy_cursor++];
    return done(ST_OK);
}

/* ---- exports: firmware services, which these controllers offer only through fwulib -------- */

EXPORT uint16_t Raw_Get_FW_info(char *file, void *info) { (void)file; (void)info; return ST_NOT_AVAILABLE; }
EXPORT uint16_t Raw_Set_base_timeout(uint32_t t) { (void)t; return ST_OK; }
EXPORT uint16_t Raw_Set_num_cycles(uint16_t n) { (void)n; return ST_OK; }
EXPORT uint16_t Raw_Collect_Version(uint16_t first, uint16_t *end, void *info, uint8_t reset)
{
    (void)first; (void)info; (void)reset;
    *end = 1;
    return ST_NOT_AVAILABLE;
}
EXPORT uint16_t Raw_Set_FW_filename(const char *file) { (void)file; return ST_NOT_AVAILABLE; }
EXPORT uint16_t Raw_Get_paramerror(uint32_t lanaddr, uint8_t *code) { (void)lanaddr; *code = 0; return ST_NOT_AVAILABLE; }
EXPORT uint16_t Raw_Add_Device(uint32_t lanaddr) { (void)lanaddr; return ST_NOT_AVAILABLE; }
EXPORT uint16_t Raw_Upload_FW(const char *file) { (void)file; return ST_NOT_AVAILABLE; }
