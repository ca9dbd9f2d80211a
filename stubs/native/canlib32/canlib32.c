/* Stand-in for canlib32.dll, the CAN interface driver that CommTool.canlib32 calls (a device).
 * Only the called functions. Channels 0 and 1 share one simulated bus: a frame written on a
 * bus-on channel is looped back to every bus-on channel, the writer included, whose acceptance
 * filter lets it through; canRead takes the oldest. Status codes are the driver's canStatus values. */
#include <stdint.h>
#include <string.h>
#include <pthread.h>
#include <sys/time.h>

enum { canOK = 0, canERR_PARAM = -1, canERR_NOMSG = -2, canERR_NOTFOUND = -3,
       canERR_NOTINITIALIZED = -8, canERR_NOHANDLES = -9, canERR_INVHANDLE = -10 };
#define canMSG_EXT 0x0004
#define CHANNELS 2
#define HANDLES 8
#define QUEUE 64

typedef struct { int64_t id; unsigned char data[8]; int dlc, flag; int64_t time; } frame;
typedef struct {
    int open, busOn, bitrate;
    unsigned int code[2], mask[2];          /* [0] standard, [1] extended identifiers */
    frame queue[QUEUE]; int head, count;
} handle;

static handle handles[HANDLES];
static int initialized;
static struct timeval start;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static handle *get(int hnd) { return hnd >= 0 && hnd < HANDLES && handles[hnd].open ? &handles[hnd] : 0; }

static int64_t now_ms(void)
{
    struct timeval tv; gettimeofday(&tv, 0);
    return (tv.tv_sec - start.tv_sec) * 1000 + (tv.tv_usec - start.tv_usec) / 1000;
}

void canInitializeLibrary(void)
{
    pthread_mutex_lock(&lock);
    if (!initialized) { gettimeofday(&start, 0); initialized = 1; }
    pthread_mutex_unlock(&lock);
}

int canOpenChannel(int channel, int flags)
{
    int i, r = canERR_NOHANDLES;
    if (!initialized) return canERR_NOTINITIALIZED;
    if (channel < 0 || channel >= CHANNELS) return canERR_NOTFOUND;
    pthread_mutex_lock(&lock);
    for (i = 0; i < HANDLES; i++)
        if (!handles[i].open) {
            memset(&handles[i], 0, sizeof handles[i]);
            handles[i].open = 1;
            r = i;
            break;
        }
    pthread_mutex_unlock(&lock);
    return r;
}

int canSetBusParams(int hnd, int freq)
{
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    /* The driver's predefined rates are -1 (1 Mbit/s) to -9 (10 kbit/s); others are bit/s. */
    if (freq == 0 || freq < -9) return canERR_PARAM;
    h->bitrate = freq;
    return canOK;
}

int canBusOn(int hnd)
{
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    h->busOn = 1;
    return canOK;
}

int canBusOff(int hnd)
{
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    h->busOn = 0;
    return canOK;
}

int canSetAcceptanceFilter(int hnd, int code, int mask, int is_extended)
{
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    h->code[is_extended ? 1 : 0] = (unsigned int)code;
    h->mask[is_extended ? 1 : 0] = (unsigned int)mask;
    return canOK;
}

int canWrite(int hnd, int id, void *msg, unsigned int dlc, unsigned int flag)
{
    int i, ext = (flag & canMSG_EXT) != 0;
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    if (!h->busOn || dlc > 8) return canERR_PARAM;
    pthread_mutex_lock(&lock);
    for (i = 0; i < HANDLES; i++) {
        handle *r = &handles[i];
        frame *f;
        if (!r->open || !r->busOn || r->count == QUEUE) continue;
        if (((unsigned int)id & r->mask[ext]) != (r->code[ext] & r->mask[ext])) continue;
        f = &r->queue[(r->head + r->count++) % QUEUE];
        f->id = id; f->dlc = dlc; f->flag = flag; f->time = now_ms();
        memcpy(f->data, msg, dlc);
    }
    pthread_mutex_unlock(&lock);
    return canOK;
}

int canRead(int hnd, int64_t *id, void *msg, int *dlc, int *flag, int64_t *time)
{
    int r = canERR_NOMSG;
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    pthread_mutex_lock(&lock);
    if (h->count > 0) {
        frame *f = &h->queue[h->head];
        h->head = (h->head + 1) % QUEUE; h->count--;
        *id = f->id; *dlc = f->dlc; *flag = f->flag; *time = f->time;
        memcpy(msg, f->data, f->dlc);
        r = canOK;
    }
    pthread_mutex_unlock(&lock);
    return r;
}

int canClose(int hnd)
{
    handle *h = get(hnd);
    if (!h) return canERR_INVHANDLE;
    h->open = h->busOn = 0;
    return canOK;
}
