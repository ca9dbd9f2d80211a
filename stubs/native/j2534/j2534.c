/*
 * Stand-in for a J2534 04.04 vehicle interface (the vendor's pass-thru library) with a car
 * behind it: one simulated engine ECU that answers OBD (SAE J1979) requests from its own state.
 * Built to bin/libj2534.so and registered under HKLM\SOFTWARE\PassThruSupport.04.04\<name>
 * (Brinetra.ThreeG.Runtime.CommsFramework/setup/register-j2534.sh).
 *
 * The ECU answers on CAN/ISO15765 (requests to 0x7DF or 0x7E0, answers from 0x7E8, both as the
 * 4-byte identifier in front of the data) and on K-line protocols (bare service bytes). Answers
 * are delivered only through a matching pass or flow-control filter, as on a real interface.
 * State: supported PIDs, live values from a small engine model (idle speed, warming coolant, a
 * wide-range oxygen sensor before the catalyst and a narrow-band one after it, bank 1),
 * stored, pending and permanent trouble codes (service 04 clears them and the freeze frame; service
 * 02 then reports PID 02 only, $0000: no freeze frame stored),
 * freeze frame, service 05 oxygen sensor and service 06 monitor results, VIN, calibration id,
 * CVN, ECU name and in-use performance counters (service 09 info type 08). Each PassThruOpen is a new ignition cycle: the faults are still there, so the
 * codes, freeze frame and monitor results a clear removed are set again. It also answers the ISO 14229 services 10, 11, 14, 19 (02), 22 (F190 VIN,
 * F188 calibration id, F40C engine speed, 0101 cooling fan), 2F (output control of the cooling fan), 3E, and a download into its program memory (23, 34, 36, 37). The VCI's Wi-Fi module keeps its settings here too
 * (vendor ioctls GET/SET_WIPORT_CONFIG on the device). Integer types are 32-bit, as the Windows ABI's "unsigned long".
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <pthread.h>

typedef uint32_t ulong32;

typedef struct {
    ulong32 ProtocolID, RxStatus, TxFlags, Timestamp, DataSize, ExtraDataIndex;
    unsigned char Data[4128];
} PASSTHRU_MSG;

typedef struct { ulong32 Parameter, Value; } SCONFIG;
typedef struct { ulong32 NumOfParams; SCONFIG *ConfigPtr; } SCONFIG_LIST;
typedef struct { ulong32 NumOfBytes; unsigned char *BytePtr; } SBYTE_ARRAY;

enum { STATUS_NOERROR = 0, ERR_NOT_SUPPORTED = 1, ERR_INVALID_CHANNEL_ID = 2, ERR_INVALID_PROTOCOL_ID = 3,
       ERR_NULL_PARAMETER = 4, ERR_FAILED = 7, ERR_DEVICE_NOT_CONNECTED = 8, ERR_TIMEOUT = 9, ERR_INVALID_MSG = 0x0A,
       ERR_EXCEEDED_LIMIT = 0x0C, ERR_INVALID_MSG_ID = 0x0D, ERR_DEVICE_IN_USE = 0x0E, ERR_INVALID_IOCTL_ID = 0x0F,
       ERR_BUFFER_EMPTY = 0x10, ERR_BUFFER_FULL = 0x11, ERR_CHANNEL_IN_USE = 0x14, ERR_INVALID_FILTER_ID = 0x16,
       ERR_INVALID_DEVICE_ID = 0x1A };
enum { J1850VPW = 1, J1850PWM, ISO9141, ISO14230, CAN, ISO15765 };
enum { GET_CONFIG = 1, SET_CONFIG, READ_VBATT, FIVE_BAUD_INIT, FAST_INIT, CLEAR_TX_BUFFER = 7, CLEAR_RX_BUFFER,
       CLEAR_PERIODIC_MSGS, CLEAR_MSG_FILTERS, CLEAR_FUNCT_MSG_LOOKUP_TABLE, ADD_TO_FUNCT_MSG_LOOKUP_TABLE,
       DELETE_FROM_FUNCT_MSG_LOOKUP_TABLE, READ_PROG_VOLTAGE };
enum { PARAM_DATA_RATE = 1, PARAM_LOOPBACK = 3 };
enum { PASS_FILTER = 1, BLOCK_FILTER = 2, FLOW_CONTROL_FILTER = 3 };

#define DEVICE_ID 1
#define MAX_CHANNELS 4
#define MAX_FILTERS 10
#define MAX_PERIODIC 10
#define MAX_PARAMS 64
#define QUEUE_SIZE 64

typedef struct {
    int used, type;
    unsigned char mask[12], pattern[12];
    ulong32 length;
} filter_t;

typedef struct {
    int used;
    ulong32 protocol, flags, baud;
    filter_t filters[MAX_FILTERS];
    int periodic[MAX_PERIODIC];
    SCONFIG params[MAX_PARAMS];
    int nparams;
    PASSTHRU_MSG queue[QUEUE_SIZE];
    int head, count;
} channel_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t arrived = PTHREAD_COND_INITIALIZER;
static int device_open;
static channel_t channels[MAX_CHANNELS];
static char last_error[80] = "";
static struct timespec started;

/* ---- the simulated engine ECU ---- */

typedef struct { uint16_t code; } dtc_t;
static const char VIN[] = "1BR1N3TRA0S101234";
static const char CALID[] = "SIMECU-CAL-00001";
static const unsigned char CVN[4] = { 0x1A, 0x2B, 0x3C, 0x4D };
static const char ECU_NAME[20] = "ECM\0-EngineControl";
static dtc_t stored[8], pending[8], permanent[8];
static int nstored, npending, npermanent, mil_on, freeze_valid, ecu_initialised;
static uint16_t freeze_dtc;
static unsigned char freeze_load, freeze_coolant, freeze_speed;
static uint16_t freeze_rpm;
static double cleared_at;
static uint16_t ignition_cycles;                 /* counted by the in-use performance tracking */

/* The ECU's program memory: erased (0xFF) once, kept across ignition cycles, written by a download
   ($34 request download, $36 transfer data, $37 transfer exit) in the programming session ($10 02)
   and read back by $23 read memory by address (3 address bytes, 1 size byte). */
#define FLASH_SIZE 0x20000
static unsigned char flash[FLASH_SIZE];
static int flash_ready, session = 1, download_active;
static unsigned char fan_state;                 /* cooling fan output (DID 0101): 0 off, else the forced duty */
static uint32_t download_address, download_left;
static unsigned char download_sequence;

static double now_seconds(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (t.tv_sec - started.tv_sec) + (t.tv_nsec - started.tv_nsec) / 1e9;
}

static void ecu_reset_state(void)
{
    /* P0300 random misfire and P0171 system too lean are stored (MIL on, freeze frame for
       P0300); P0420 catalyst efficiency is pending; P0300 is also permanent. */
    nstored = 2; stored[0].code = 0x0300; stored[1].code = 0x0171;
    npending = 1; pending[0].code = 0x0420;
    npermanent = 1; permanent[0].code = 0x0300;
    mil_on = 1;
    freeze_valid = 1; freeze_dtc = 0x0300; freeze_rpm = 2100 * 4; freeze_load = 0x80; freeze_coolant = 40 + 85; freeze_speed = 62;
    cleared_at = -1800.0;
    ignition_cycles++;
    session = 1; download_active = 0; fan_state = 0;
    if (!flash_ready) { memset(flash, 0xFF, sizeof flash); flash_ready = 1; }
    ecu_initialised = 1;
}

static uint16_t rpm_now(void)
{
    int phase = (int)(now_seconds() * 10.0) % 40;                               /* idle hunting 755..805 rpm */
    return (uint16_t)((755 + (phase < 20 ? phase : 40 - phase) * 5 / 2) * 4);
}
static int coolant_now(void) { double c = 20.0 + now_seconds() * 2.0; return (int)(c > 90.0 ? 90.0 : c); }

static int put_dtcs(unsigned char *out, unsigned char sid, const dtc_t *list, int n, int can)
{
    int len = 0, i;
    out[len++] = sid + 0x40;
    if (can) out[len++] = (unsigned char)n;
    for (i = 0; i < n; i++) { out[len++] = list[i].code >> 8; out[len++] = list[i].code & 0xFF; }
    if (!can) while (len < 7) out[len++] = 0;      /* K-line answers carry three codes, zero filled */
    return len;
}

/* Mode 01/02 PID values; returns the data length or -1 when the PID is not supported. */
static int pid_value(unsigned char pid, unsigned char *v, int frozen)
{
    uint16_t rpm = frozen ? freeze_rpm : rpm_now();
    int running = (int)(now_seconds() - cleared_at);
    if (frozen && !freeze_valid) {                                  /* no freeze frame stored: PID 02 only, no DTC */
        if (pid == 0x00) { v[0] = 0x40; v[1] = 0; v[2] = 0; v[3] = 0; return 4; }
        if (pid == 0x02) { v[0] = 0; v[1] = 0; return 2; }
        return -1;
    }
    switch (pid) {
    case 0x00: v[0] = frozen ? 0x58 : 0x98; v[1] = 0x3B; v[2] = frozen ? 0x80 : 0xA8; v[3] = 0x13; return 4;   /* 01 (02 frozen) 04 05 0B 0C 0D 0F 10 11 (13 15) 1C 1F 20 */
    case 0x20: v[0] = frozen ? 0x80 : 0x90; v[1] = 0x02; v[2] = 0x00; v[3] = 0x01; return 4;   /* 21 (24) 2F 40 */
    case 0x40: v[0] = 0x44; v[1] = 0x00; v[2] = 0x00; v[3] = 0x00; return 4;   /* 42 46 */
    case 0x01:
        if (frozen) return -1;
        v[0] = (mil_on ? 0x80 : 0) | (unsigned char)nstored; v[1] = 0x07; v[2] = 0x65; v[3] = 0x00 | (nstored ? 0x01 : 0);
        return 4;
    case 0x02: if (!frozen) return -1; v[0] = freeze_dtc >> 8; v[1] = freeze_dtc & 0xFF; return 2;
    case 0x04: v[0] = frozen ? freeze_load : 0x33; return 1;
    case 0x05: v[0] = (unsigned char)(frozen ? freeze_coolant : coolant_now() + 40); return 1;
    case 0x0B: v[0] = 0x21; return 1;
    case 0x0C: v[0] = rpm >> 8; v[1] = rpm & 0xFF; return 2;
    case 0x0D: v[0] = frozen ? freeze_speed : 0; return 1;
    case 0x0F: v[0] = 25 + 40; return 1;
    case 0x10: v[0] = 0x01; v[1] = 0xF4; return 2;
    case 0x11: v[0] = 0x24; return 1;
    case 0x13: if (frozen) return -1; v[0] = 0x03; return 1;                   /* O2 sensors: bank 1 sensors 1 and 2 */
    case 0x15: if (frozen) return -1; v[0] = 0x8C; v[1] = 0x80; return 2;      /* B1S2 (narrow band): 0.7 V, trim 0 % */
    case 0x24: if (frozen) return -1;                                          /* B1S1 (wide range): equivalence ratio, voltage */
        v[0] = 0x80; v[1] = (unsigned char)(rpm_now() & 0x3F); v[2] = 0x66; v[3] = 0x66; return 4;
    case 0x1C: v[0] = 0x06; return 1;                                          /* EOBD */
    case 0x1F: v[0] = (running > 0xFFFF ? 0xFF : running >> 8); v[1] = running & 0xFF; return 2;
    case 0x21: v[0] = 0; v[1] = mil_on ? 0x2A : 0; return 2;
    case 0x2F: v[0] = 0x99; return 1;
    case 0x42: v[0] = 0x31; v[1] = 0x38; return 2;                            /* 12.6 V */
    case 0x46: v[0] = 20 + 40; return 1;
    }
    return -1;
}

static int negative(unsigned char *out, unsigned char sid, unsigned char code)
{
    out[0] = 0x7F; out[1] = sid; out[2] = code;
    return 3;
}

/* Answers one request; returns the answer length, 0 for no answer. */
static int ecu_answer(const unsigned char *req, int n, unsigned char *out, int can)
{
    int len = 0, i;
    unsigned char v[8];
    if (!ecu_initialised) ecu_reset_state();
    if (n < 1) return 0;
    switch (req[0]) {
    case 0x01:
    case 0x02: {
        int step = req[0] == 0x02 ? 2 : 1;                                      /* service 02 names a frame per PID */
        if (n < 2) return negative(out, req[0], 0x13);
        out[len++] = req[0] + 0x40;
        for (i = 1; i < n; i += step) {
            int k = pid_value(req[i], v, req[0] == 0x02);
            if (k < 0) continue;
            out[len++] = req[i];
            if (step == 2) out[len++] = 0;
            memcpy(out + len, v, k); len += k;
        }
        return len > 1 ? len : (can ? 0 : negative(out, req[0], 0x12));
    }
    case 0x03: return put_dtcs(out, 0x03, stored, nstored, can);
    case 0x07: return put_dtcs(out, 0x07, pending, npending, can);
    case 0x0A: return put_dtcs(out, 0x0A, permanent, npermanent, can);
    case 0x04:
        nstored = npending = npermanent = 0; mil_on = 0; freeze_valid = 0; cleared_at = now_seconds();
        out[0] = 0x44;
        return 1;
    case 0x05:                                                                  /* O2 sensor tests, K-line only */
        if (can) return 0;
        if (n < 3) return negative(out, 0x05, 0x13);
        out[len++] = 0x45; out[len++] = req[1]; out[len++] = req[2];
        switch (req[1]) {
        case 0x00: out[len++] = 0xFC; out[len++] = 0; out[len++] = 0; out[len++] = 0; break;  /* TIDs 01-06 */
        case 0x01: out[len++] = 0x5A; break;                                    /* rich to lean threshold 0.45 V */
        case 0x02: out[len++] = 0x5A; break;
        case 0x03: out[len++] = 0x14; break;
        case 0x04: out[len++] = 0xA0; break;
        case 0x05: out[len++] = 0x32; break;
        case 0x06: out[len++] = 0x32; break;
        default: return negative(out, 0x05, 0x12);
        }
        return len;
    case 0x06:
        if (n < 2) return negative(out, 0x06, 0x13);
        out[len++] = 0x46; out[len++] = req[1];
        if (req[1] == 0x00) { out[len++] = 0xC0; out[len++] = 0; out[len++] = 0; out[len++] = 0x01; return len; } /* MIDs 01 02 20 */
        if (req[1] == 0x20) { out[len++] = 0x80; out[len++] = 0; out[len++] = 0; out[len++] = 0; return len; }   /* MID 21 */
        if (req[1] == 0x01 || req[1] == 0x02) {                                 /* O2 sensor monitor bank 1 */
            out[len++] = 0x01; out[len++] = 0x0A;                               /* TID 01, unit: voltage */
            out[len++] = 0x01; out[len++] = 0xC2; out[len++] = 0x00; out[len++] = 0xC8; out[len++] = 0x03; out[len++] = 0x20;
            return len;
        }
        if (req[1] == 0x21) {                                                   /* catalyst monitor bank 1 */
            out[len++] = 0x80; out[len++] = 0x24;
            out[len++] = 0x00; out[len++] = npending ? 0x96 : 0x30; out[len++] = 0x00; out[len++] = 0x00; out[len++] = 0x00; out[len++] = 0x64;
            return len;
        }
        return can ? 0 : negative(out, 0x06, 0x12);
    case 0x09:
        if (n < 2) return negative(out, 0x09, 0x13);
        out[len++] = 0x49; out[len++] = req[1];
        switch (req[1]) {
        case 0x00: out[len++] = 0x55; out[len++] = 0x40; out[len++] = 0; out[len++] = 0; return len;  /* 02 04 06 08 0A */
        case 0x02: out[len++] = 1; memcpy(out + len, VIN, 17); return len + 17;
        case 0x04: out[len++] = 1; memcpy(out + len, CALID, 16); return len + 16;
        case 0x06: out[len++] = 1; memcpy(out + len, CVN, 4); return len + 4;
        case 0x0A: out[len++] = 1; memcpy(out + len, ECU_NAME, 20); return len + 20;
        case 0x08: {                /* in-use performance tracking: OBDCOND, IGNCNTR, then completions and
                                       conditions of catalyst, O2 sensor (banks 1, 2), EGR, AIR and EVAP */
            uint16_t c = 40 + ignition_cycles;
            uint16_t ipt[16] = { c, c + 3, c * 3 / 4, c, 0, 0, c * 9 / 10, c, 0, 0, c / 2, c, 0, 0, c / 4, c };
            out[len++] = 16;
            for (i = 0; i < 16; i++) { out[len++] = ipt[i] >> 8; out[len++] = ipt[i] & 0xFF; }
            return len;
        }
        }
        return can ? 0 : negative(out, 0x09, 0x12);
    case 0x10:                                                                  /* ISO 14229 diagnostic session */
        if (n < 2) return negative(out, 0x10, 0x13);
        if (req[1] < 1 || req[1] > 3) return negative(out, 0x10, 0x12);
        session = req[1];
        out[0] = 0x50; out[1] = req[1]; out[2] = 0x00; out[3] = 0x32; out[4] = 0x01; out[5] = 0xF4;
        return 6;
    case 0x11:                                                                  /* ECU reset */
        if (n < 2) return negative(out, 0x11, 0x13);
        session = 1; download_active = 0;
        out[0] = 0x51; out[1] = req[1];
        return 2;
    case 0x14:                                                                  /* clear diagnostic information */
        nstored = npending = npermanent = 0; mil_on = 0; freeze_valid = 0; cleared_at = now_seconds();
        out[0] = 0x54;
        return 1;
    case 0x19:                                                                  /* report DTCs by status mask */
        if (n < 3 || req[1] != 0x02) return negative(out, 0x19, 0x12);
        out[len++] = 0x59; out[len++] = 0x02; out[len++] = 0xFF;
        for (i = 0; i < nstored; i++) { out[len++] = stored[i].code >> 8; out[len++] = stored[i].code & 0xFF; out[len++] = 0x00; out[len++] = 0x09; }
        for (i = 0; i < npending; i++) { out[len++] = pending[i].code >> 8; out[len++] = pending[i].code & 0xFF; out[len++] = 0x00; out[len++] = 0x04; }
        return len;
    case 0x22:                                                                  /* read data by identifier */
        if (n < 3) return negative(out, 0x22, 0x13);
        out[len++] = 0x62; out[len++] = req[1]; out[len++] = req[2];
        if (req[1] == 0xF1 && req[2] == 0x90) { memcpy(out + len, VIN, 17); return len + 17; }
        if (req[1] == 0xF1 && req[2] == 0x88) { memcpy(out + len, CALID, 16); return len + 16; }
        if (req[1] == 0xF4 && req[2] == 0x0C) { uint16_t r = rpm_now(); out[len++] = r >> 8; out[len++] = r & 0xFF; return len; }
        if (req[1] == 0x01 && req[2] == 0x01) { out[len++] = fan_state; return len; }
        return negative(out, 0x22, 0x31);
    case 0x2F:                                                                  /* output control: DID 0101 cooling fan */
        if (n < 4) return negative(out, 0x2F, 0x13);
        if (req[1] != 0x01 || req[2] != 0x01) return negative(out, 0x2F, 0x31);
        if (req[3] == 0x00) fan_state = 0;                                      /* return control to the ECU */
        else if (req[3] == 0x03 && n >= 5) fan_state = req[4];                  /* short-term adjustment */
        else return negative(out, 0x2F, 0x31);
        out[0] = 0x6F; out[1] = 0x01; out[2] = 0x01; out[3] = req[3]; out[4] = fan_state;
        return 5;
    case 0x34: {                                                                /* request download: format 00, 4+4 address and size bytes */
        uint32_t address, size;
        if (n != 11 || req[2] != 0x44) return negative(out, 0x34, 0x13);
        if (session != 2) return negative(out, 0x34, 0x22);
        address = (uint32_t)req[3] << 24 | (uint32_t)req[4] << 16 | (uint32_t)req[5] << 8 | req[6];
        size = (uint32_t)req[7] << 24 | (uint32_t)req[8] << 16 | (uint32_t)req[9] << 8 | req[10];
        if (address >= FLASH_SIZE || size > FLASH_SIZE - address) return negative(out, 0x34, 0x31);
        download_address = address; download_left = size; download_sequence = 1; download_active = 1;
        out[0] = 0x74; out[1] = 0x20; out[2] = 0x01; out[3] = 0x02;             /* blocks of up to 258 bytes */
        return 4;
    }
    case 0x36:
        if (!download_active) return negative(out, 0x36, 0x24);
        if (n < 2 || req[1] != download_sequence) return negative(out, 0x36, 0x73);
        if ((uint32_t)(n - 2) > download_left) return negative(out, 0x36, 0x71);
        memcpy(flash + download_address, req + 2, n - 2);
        download_address += n - 2; download_left -= n - 2; download_sequence++;
        out[0] = 0x76; out[1] = req[1];
        return 2;
    case 0x37:
        if (!download_active || download_left) return negative(out, 0x37, 0x24);
        download_active = 0;
        out[0] = 0x77;
        return 1;
    case 0x23: {
        uint32_t address;
        if (n != 5) return negative(out, 0x23, 0x13);
        address = (uint32_t)req[1] << 16 | (uint32_t)req[2] << 8 | req[3];
        if (address + req[4] > FLASH_SIZE) return negative(out, 0x23, 0x31);
        out[0] = 0x63; memcpy(out + 1, flash + address, req[4]);
        return 1 + req[4];
    }
    case 0x3E:
        if (n > 1 && (req[1] & 0x80)) return 0;
        out[0] = 0x7E; out[1] = n > 1 ? req[1] : 0;
        return n > 1 ? 2 : 1;
    case 0x81: out[0] = 0xC1; out[1] = 0xEF; out[2] = 0x8F; return 3;         /* start communication */
    case 0x82: out[0] = 0xC2; return 1;
    }
    return negative(out, req[0], 0x11);
}

/* ---- the interface ---- */

static void set_error(const char *text) { snprintf(last_error, sizeof last_error, "%s", text); }

static int is_can(ulong32 protocol) { return protocol == CAN || protocol == ISO15765; }

static channel_t *get_channel(ulong32 id)
{
    if (id < 1 || id > MAX_CHANNELS || !channels[id - 1].used) return NULL;
    return &channels[id - 1];
}

static ulong32 timestamp(void) { return (ulong32)(now_seconds() * 1e6); }

static int passes(channel_t *ch, const unsigned char *data, ulong32 size)
{
    int i, pass = 0;
    ulong32 k;
    for (i = 0; i < MAX_FILTERS; i++) {
        filter_t *f = &ch->filters[i];
        int match = f->used && size >= f->length;
        for (k = 0; match && k < f->length; k++) match = (data[k] & f->mask[k]) == (f->pattern[k] & f->mask[k]);
        if (match && f->type == BLOCK_FILTER) return 0;
        if (match) pass = 1;
    }
    return pass;
}

static void enqueue(channel_t *ch, const unsigned char *data, ulong32 size, ulong32 rxStatus)
{
    PASSTHRU_MSG *m;
    if (ch->count == QUEUE_SIZE) return;
    m = &ch->queue[(ch->head + ch->count) % QUEUE_SIZE];
    memset(m, 0, sizeof *m - sizeof m->Data);
    m->ProtocolID = ch->protocol; m->RxStatus = rxStatus; m->Timestamp = timestamp();
    m->DataSize = size; m->ExtraDataIndex = size;
    memcpy(m->Data, data, size);
    ch->count++;
    pthread_cond_broadcast(&arrived);
}

static ulong32 param(channel_t *ch, ulong32 id, ulong32 dflt)
{
    int i;
    for (i = 0; i < ch->nparams; i++) if (ch->params[i].Parameter == id) return ch->params[i].Value;
    return dflt;
}

static void transmit(channel_t *ch, const PASSTHRU_MSG *msg)
{
    unsigned char answer[4128];
    int can = is_can(ch->protocol), len;
    const unsigned char *req = msg->Data;
    ulong32 n = msg->DataSize;
    if (param(ch, PARAM_LOOPBACK, 0)) enqueue(ch, msg->Data, msg->DataSize, 0x01);
    if (can) {
        ulong32 id;
        if (n < 4) return;
        id = ((ulong32)req[0] << 24) | ((ulong32)req[1] << 16) | ((ulong32)req[2] << 8) | req[3];
        if (id != 0x7DF && id != 0x7E0) return;                                 /* not for the engine ECU */
        req += 4; n -= 4;
        if (ch->protocol == CAN && n > 0) { n = req[0] & 0x0F; req++; }         /* raw CAN: single frame PCI */
    }
    len = ecu_answer(req, (int)n, answer + (can ? 4 + (ch->protocol == CAN) : 0), can);
    if (len <= 0) return;
    if (can) {
        answer[0] = 0; answer[1] = 0; answer[2] = 0x07; answer[3] = 0xE8;
        if (ch->protocol == CAN) { if (len > 7) return; answer[4] = (unsigned char)len; len++; }
        len += 4;
        if (!passes(ch, answer, len)) return;
        enqueue(ch, answer, len, 0);
    } else {
        if (!passes(ch, answer, len)) return;
        enqueue(ch, answer, len, 0);
    }
}

int32_t PassThruOpen(void *pName, ulong32 *pDeviceID)
{
    long r = STATUS_NOERROR;
    (void)pName;
    if (!pDeviceID) return ERR_NULL_PARAMETER;
    pthread_mutex_lock(&lock);
    if (device_open) { r = ERR_DEVICE_IN_USE; set_error("device already open"); }
    else {
        device_open = 1; *pDeviceID = DEVICE_ID;
        ecu_initialised = 0;                /* a new ignition cycle: faults still present are set again */
        if (started.tv_sec == 0) clock_gettime(CLOCK_MONOTONIC, &started);
    }
    pthread_mutex_unlock(&lock);
    return r;
}

int32_t PassThruClose(ulong32 DeviceID)
{
    pthread_mutex_lock(&lock);
    if (!device_open || DeviceID != DEVICE_ID) { pthread_mutex_unlock(&lock); set_error("invalid device id"); return ERR_INVALID_DEVICE_ID; }
    memset(channels, 0, sizeof channels);
    device_open = 0;
    pthread_mutex_unlock(&lock);
    return STATUS_NOERROR;
}

int32_t PassThruConnect(ulong32 DeviceID, ulong32 ProtocolID, ulong32 Flags, ulong32 BaudRate, ulong32 *pChannelID)
{
    int i;
    if (!pChannelID) return ERR_NULL_PARAMETER;
    pthread_mutex_lock(&lock);
    if (!device_open || DeviceID != DEVICE_ID) { pthread_mutex_unlock(&lock); set_error("invalid device id"); return ERR_INVALID_DEVICE_ID; }
    if (ProtocolID < J1850VPW || ProtocolID > ISO15765) { pthread_mutex_unlock(&lock); set_error("protocol not supported"); return ERR_INVALID_PROTOCOL_ID; }
    for (i = 0; i < MAX_CHANNELS; i++)
        if (channels[i].used && (channels[i].protocol == ProtocolID || (is_can(ProtocolID) && is_can(channels[i].protocol)))) {
            pthread_mutex_unlock(&lock); set_error("hardware channel in use"); return ERR_CHANNEL_IN_USE;
        }
    for (i = 0; i < MAX_CHANNELS && channels[i].used; i++) ;
    if (i == MAX_CHANNELS) { pthread_mutex_unlock(&lock); set_error("no channel left"); return ERR_EXCEEDED_LIMIT; }
    memset(&channels[i], 0, sizeof channels[i]);
    channels[i].used = 1; channels[i].protocol = ProtocolID; channels[i].flags = Flags; channels[i].baud = BaudRate;
    channels[i].params[0].Parameter = PARAM_DATA_RATE; channels[i].params[0].Value = BaudRate; channels[i].nparams = 1;
    *pChannelID = (ulong32)(i + 1);
    pthread_mutex_unlock(&lock);
    return STATUS_NOERROR;
}

int32_t PassThruDisconnect(ulong32 ChannelID)
{
    channel_t *ch;
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    if (ch) memset(ch, 0, sizeof *ch);
    pthread_mutex_unlock(&lock);
    if (!ch) { set_error("invalid channel id"); return ERR_INVALID_CHANNEL_ID; }
    return STATUS_NOERROR;
}

int32_t PassThruReadMsgs(ulong32 ChannelID, PASSTHRU_MSG *pMsg, ulong32 *pNumMsgs, ulong32 Timeout)
{
    channel_t *ch;
    ulong32 wanted, got = 0;
    struct timespec until;
    if (!pMsg || !pNumMsgs) return ERR_NULL_PARAMETER;
    wanted = *pNumMsgs;
    clock_gettime(CLOCK_REALTIME, &until);
    until.tv_sec += Timeout / 1000; until.tv_nsec += (long)(Timeout % 1000) * 1000000L;
    if (until.tv_nsec >= 1000000000L) { until.tv_sec++; until.tv_nsec -= 1000000000L; }
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    while (ch && got < wanted) {
        if (ch->count > 0) {
            pMsg[got++] = ch->queue[ch->head];
            ch->head = (ch->head + 1) % QUEUE_SIZE; ch->count--;
        } else if (Timeout == 0 || pthread_cond_timedwait(&arrived, &lock, &until) != 0) {
            break;
        }
        ch = get_channel(ChannelID);
    }
    pthread_mutex_unlock(&lock);
    *pNumMsgs = got;
    if (!ch) { set_error("invalid channel id"); return ERR_INVALID_CHANNEL_ID; }
    if (got == 0) { set_error("no message"); return Timeout == 0 ? ERR_BUFFER_EMPTY : ERR_TIMEOUT; }
    return got < wanted && Timeout > 0 ? ERR_TIMEOUT : STATUS_NOERROR;
}

int32_t PassThruWriteMsgs(ulong32 ChannelID, PASSTHRU_MSG *pMsg, ulong32 *pNumMsgs, ulong32 Timeout)
{
    channel_t *ch;
    ulong32 i;
    (void)Timeout;
    if (!pMsg || !pNumMsgs) return ERR_NULL_PARAMETER;
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    if (!ch) { pthread_mutex_unlock(&lock); set_error("invalid channel id"); return ERR_INVALID_CHANNEL_ID; }
    for (i = 0; i < *pNumMsgs; i++) {
        if (pMsg[i].ProtocolID != ch->protocol || pMsg[i].DataSize > sizeof pMsg[i].Data) {
            *pNumMsgs = i; pthread_mutex_unlock(&lock); set_error("message protocol does not match the channel"); return ERR_INVALID_MSG;
        }
        transmit(ch, &pMsg[i]);
    }
    pthread_mutex_unlock(&lock);
    return STATUS_NOERROR;
}

int32_t PassThruStartPeriodicMsg(ulong32 ChannelID, PASSTHRU_MSG *pMsg, ulong32 *pMsgID, ulong32 TimeInterval)
{
    channel_t *ch;
    int i;
    (void)TimeInterval;
    if (!pMsg || !pMsgID) return ERR_NULL_PARAMETER;
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    if (!ch) { pthread_mutex_unlock(&lock); set_error("invalid channel id"); return ERR_INVALID_CHANNEL_ID; }
    for (i = 0; i < MAX_PERIODIC && ch->periodic[i]; i++) ;
    if (i == MAX_PERIODIC) { pthread_mutex_unlock(&lock); set_error("no periodic message left"); return ERR_EXCEEDED_LIMIT; }
    ch->periodic[i] = 1; *pMsgID = (ulong32)(i + 1);                           /* the ECU needs no keep-alive */
    pthread_mutex_unlock(&lock);
    return STATUS_NOERROR;
}

int32_t PassThruStopPeriodicMsg(ulong32 ChannelID, ulong32 MsgID)
{
    channel_t *ch;
    long r = STATUS_NOERROR;
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    if (!ch) r = ERR_INVALID_CHANNEL_ID;
    else if (MsgID < 1 || MsgID > MAX_PERIODIC || !ch->periodic[MsgID - 1]) r = ERR_INVALID_MSG_ID;
    else ch->periodic[MsgID - 1] = 0;
    pthread_mutex_unlock(&lock);
    return r;
}

int32_t PassThruStartMsgFilter(ulong32 ChannelID, ulong32 FilterType, PASSTHRU_MSG *pMaskMsg, PASSTHRU_MSG *pPatternMsg,
                            PASSTHRU_MSG *pFlowControlMsg, ulong32 *pFilterID)
{
    channel_t *ch;
    int i;
    if (!pMaskMsg || !pPatternMsg || !pFilterID) return ERR_NULL_PARAMETER;
    if (FilterType == FLOW_CONTROL_FILTER && !pFlowControlMsg) return ERR_NULL_PARAMETER;
    if (pMaskMsg->DataSize != pPatternMsg->DataSize || pMaskMsg->DataSize > 12) { set_error("mask and pattern differ in size"); return ERR_INVALID_MSG; }
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    if (!ch) { pthread_mutex_unlock(&lock); set_error("invalid channel id"); return ERR_INVALID_CHANNEL_ID; }
    if (FilterType == FLOW_CONTROL_FILTER && ch->protocol != ISO15765) { pthread_mutex_unlock(&lock); set_error("flow control needs ISO15765"); return ERR_INVALID_MSG; }
    for (i = 0; i < MAX_FILTERS && ch->filters[i].used; i++) ;
    if (i == MAX_FILTERS) { pthread_mutex_unlock(&lock); set_error("no filter left"); return ERR_EXCEEDED_LIMIT; }
    ch->filters[i].used = 1; ch->filters[i].type = (int)FilterType; ch->filters[i].length = pMaskMsg->DataSize;
    memcpy(ch->filters[i].mask, pMaskMsg->Data, pMaskMsg->DataSize);
    memcpy(ch->filters[i].pattern, pPatternMsg->Data, pPatternMsg->DataSize);
    *pFilterID = (ulong32)(i + 1);
    pthread_mutex_unlock(&lock);
    return STATUS_NOERROR;
}

int32_t PassThruStopMsgFilter(ulong32 ChannelID, ulong32 FilterID)
{
    channel_t *ch;
    long r = STATUS_NOERROR;
    pthread_mutex_lock(&lock);
    ch = get_channel(ChannelID);
    if (!ch) r = ERR_INVALID_CHANNEL_ID;
    else if (FilterID < 1 || FilterID > MAX_FILTERS || !ch->filters[FilterID - 1].used) r = ERR_INVALID_FILTER_ID;
    else ch->filters[FilterID - 1].used = 0;
    pthread_mutex_unlock(&lock);
    return r;
}

int32_t PassThruSetProgrammingVoltage(ulong32 DeviceID, ulong32 PinNumber, ulong32 Voltage)
{
    (void)PinNumber; (void)Voltage;
    return device_open && DeviceID == DEVICE_ID ? STATUS_NOERROR : ERR_INVALID_DEVICE_ID;
}

int32_t PassThruReadVersion(ulong32 DeviceID, char *pFirmwareVersion, char *pDllVersion, char *pApiVersion)
{
    if (!pFirmwareVersion || !pDllVersion || !pApiVersion) return ERR_NULL_PARAMETER;
    if (!device_open || DeviceID != DEVICE_ID) { set_error("invalid device id"); return ERR_INVALID_DEVICE_ID; }
    strcpy(pFirmwareVersion, "SIM 1.0.0");
    strcpy(pDllVersion, "1.0.0 stand-in");
    strcpy(pApiVersion, "04.04");
    return STATUS_NOERROR;
}

int32_t PassThruGetLastError(char *pErrorDescription)
{
    if (!pErrorDescription) return ERR_NULL_PARAMETER;
    strcpy(pErrorDescription, last_error);
    return STATUS_NOERROR;
}

/* The VCI's Wi-Fi module: its settings as "Name=value" lines, read and written with the vendor
   ioctls GET_WIPORT_CONFIG / SET_WIPORT_CONFIG on the open device (SBYTE_ARRAY in and out). */
enum { GET_WIPORT_CONFIG = 0x10010, SET_WIPORT_CONFIG = 0x10011 };
static char wiport[2048] =
    "SSID=SIMVCI\nChannel=6\nNetworkInterface=Wifi\nNetworkType=Infrastructure\nSecurityType=None\n"
    "Authentication=None\nEncryptionMethod=None\nTxPowerLevel=_0dBm\nTxDataRate=Rate1Mbps\nAutoRate=True\n"
    "PowerManagementEnable=False\nDHCP=True\nDhcpHostName=SIMVCI\nKeyIsPassphrase=False\nPassPhrase=\n";

static long wiport_ioctl(ulong32 IoctlID, SBYTE_ARRAY *in, SBYTE_ARRAY *out)
{
    ulong32 n;
    if (!device_open) { set_error("device not open"); return ERR_INVALID_DEVICE_ID; }
    if (IoctlID == GET_WIPORT_CONFIG) {
        n = (ulong32)strlen(wiport);
        if (!out || out->NumOfBytes < n) return ERR_NULL_PARAMETER;
        memcpy(out->BytePtr, wiport, n); out->NumOfBytes = n;
        return STATUS_NOERROR;
    }
    if (!in || in->NumOfBytes >= sizeof wiport) return ERR_NULL_PARAMETER;
    memcpy(wiport, in->BytePtr, in->NumOfBytes); wiport[in->NumOfBytes] = 0;
    if (out) out->NumOfBytes = 0;
    return STATUS_NOERROR;
}

int32_t PassThruIoctl(ulong32 ChannelID, ulong32 IoctlID, void *pInput, void *pOutput)
{
    channel_t *ch;
    ulong32 i;
    long r = STATUS_NOERROR;
    pthread_mutex_lock(&lock);
    if (IoctlID == GET_WIPORT_CONFIG || IoctlID == SET_WIPORT_CONFIG) {
        r = ChannelID == DEVICE_ID ? wiport_ioctl(IoctlID, (SBYTE_ARRAY *)pInput, (SBYTE_ARRAY *)pOutput) : ERR_INVALID_DEVICE_ID;
        pthread_mutex_unlock(&lock);
        return r;
    }
    if (IoctlID == READ_VBATT || IoctlID == READ_PROG_VOLTAGE) {
        if (!pOutput) r = ERR_NULL_PARAMETER;
        else *(ulong32 *)pOutput = IoctlID == READ_VBATT ? 12600 : 0;
        pthread_mutex_unlock(&lock);
        return r;
    }
    ch = get_channel(ChannelID);
    if (!ch) { pthread_mutex_unlock(&lock); set_error("invalid channel id"); return ERR_INVALID_CHANNEL_ID; }
    switch (IoctlID) {
    case GET_CONFIG:
    case SET_CONFIG: {
        SCONFIG_LIST *list = (SCONFIG_LIST *)pInput;
        if (!list) { r = ERR_NULL_PARAMETER; break; }
        for (i = 0; i < list->NumOfParams; i++) {
            SCONFIG *c = &list->ConfigPtr[i];
            int k;
            for (k = 0; k < ch->nparams && ch->params[k].Parameter != c->Parameter; k++) ;
            if (IoctlID == GET_CONFIG) c->Value = k < ch->nparams ? ch->params[k].Value : 0;
            else if (k < ch->nparams) ch->params[k].Value = c->Value;
            else if (ch->nparams < MAX_PARAMS) ch->params[ch->nparams++] = *c;
            else r = ERR_EXCEEDED_LIMIT;
        }
        break;
    }
    case FIVE_BAUD_INIT: {
        SBYTE_ARRAY *in = (SBYTE_ARRAY *)pInput, *out = (SBYTE_ARRAY *)pOutput;
        if (!in || !out || in->NumOfBytes != 1 || out->NumOfBytes < 2) { r = ERR_NULL_PARAMETER; break; }
        if (ch->protocol != ISO9141 && ch->protocol != ISO14230) { r = ERR_INVALID_MSG; break; }
        out->BytePtr[0] = 0x08; out->BytePtr[1] = 0x08; out->NumOfBytes = 2;   /* ISO 9141-2 key bytes */
        break;
    }
    case FAST_INIT: {
        PASSTHRU_MSG *in = (PASSTHRU_MSG *)pInput, *out = (PASSTHRU_MSG *)pOutput;
        int len;
        if (!in || !out) { r = ERR_NULL_PARAMETER; break; }
        if (ch->protocol != ISO14230) { r = ERR_INVALID_MSG; break; }
        len = ecu_answer(in->Data, (int)in->DataSize, out->Data, 0);
        out->ProtocolID = ch->protocol; out->RxStatus = 0; out->DataSize = (ulong32)len; out->Timestamp = timestamp();
        break;
    }
    case CLEAR_TX_BUFFER: break;
    case CLEAR_RX_BUFFER: ch->count = 0; ch->head = 0; break;
    case CLEAR_PERIODIC_MSGS: memset(ch->periodic, 0, sizeof ch->periodic); break;
    case CLEAR_MSG_FILTERS: memset(ch->filters, 0, sizeof ch->filters); break;
    case CLEAR_FUNCT_MSG_LOOKUP_TABLE:
    case ADD_TO_FUNCT_MSG_LOOKUP_TABLE:
    case DELETE_FROM_FUNCT_MSG_LOOKUP_TABLE:
        if (ch->protocol != J1850PWM) r = ERR_NOT_SUPPORTED;
        break;
    default: r = ERR_INVALID_IOCTL_ID; set_error("ioctl not supported");
    }
    pthread_mutex_unlock(&lock);
    return r;
}
