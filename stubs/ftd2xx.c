/*
 * Stand-in for the FTDI D2XX driver and the oscilloscope behind it. It is not the real driver
 * and holds no recorded data: it implements only the D2XX functions the program's FTDI class
 * binds (src/AppNativeMethods.cs) and answers each request the way IoManager reads it, with a
 * plain computed test signal per channel.
 *
 * The environment variable IXVOTIX_DEVICE chooses the device, read on every call:
 *   none (or unset) - no device; 2 - a 2-channel device; 4 - a 4-channel device.
 *
 * Build: gcc -shared -fPIC -O2 -o libftd2xx.so stubs/ftd2xx.c -lm
 */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t FT_STATUS;
enum { FT_OK = 0, FT_INVALID_HANDLE = 1, FT_DEVICE_NOT_FOUND = 2, FT_IO_ERROR = 4 };

typedef struct {
    uint32_t Flags, Type, ID, LocId;
    char SerialNumber[16];
    char Description[64];
    void *ftHandle;
} FT_DEVICE_LIST_INFO_NODE;

static int channels(void)
{
    const char *s = getenv("IXVOTIX_DEVICE");
    if (s && strcmp(s, "2") == 0) return 2;
    if (s && strcmp(s, "4") == 0) return 4;
    return 0;
}

/* Handles are small numbers 1..255; a closed, null or stale one is refused. */
static char is_open[256];
static int last_handle, listed;

static int valid(void *h)
{
    intptr_t i = (intptr_t)h;
    return i > 0 && i < 256 && is_open[i];
}

/* Device state: the last request on each handle (its answer goes back on that handle) and the
 * settings the requests keep (0 in a range, channel, level or edge byte means "unchanged"). */
static uint8_t reqs[256][64], shot[4096], ring[25 * 160];
static __thread uint8_t *req;
static int range[4] = {1, 1, 1, 1}, dc[4], rising[4] = {1, 1, 1, 1};
static int sync_ch, level = 2048, ring_index = 24, polls;
static double stream_t;
static const double hz[4] = {200, 400, 100, 50};

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec * 1e-9;
}

/* Channel c at time t in raw counts: A 200 Hz sine, B 400 Hz square, C 100 Hz triangle,
 * D 50 Hz sine, each 20 % of full scale on range code 1, magnified by the range's gain and
 * raised by 10 % of full scale when DC-coupled. */
static double sample(int c, double t)
{
    static const double gain[9] = {1, 1, 2, 4, 10, 20, 40, 100, 200};
    double x = t * hz[c] - floor(t * hz[c]), v;
    if (c == 1) v = x < 0.5 ? 1 : -1;
    else if (c == 2) v = 4 * fabs(x - 0.5) - 1;
    else v = sin(2 * M_PI * x);
    v = 2047.5 + gain[range[c] > 8 ? 8 : range[c]] * 2047.5 * (0.2 * v + (dc[c] ? 0.1 : 0));
    return v < 0 ? 0 : v > 4095 ? 4095 : v;
}

static void put16(uint8_t *p, int v) { p[0] = (uint8_t)v; p[1] = (uint8_t)(v >> 8); }

/* Screen span of time code 1..20: 1, 2, 5 us ... 1, 2 s. */
static double span(void)
{
    int c = req[6] < 1 ? 1 : req[6] > 20 ? 20 : req[6];
    static const double m[3] = {1, 2, 5};
    return m[(c - 1) % 3] * pow(10, (c - 1) / 3) * 1e-6;
}

/* 500 samples of all four channels from byte 96; with a trigger the synchro channel crosses
 * the level on its edge at the pretrigger point. Returns 0 when no crossing was found. */
static int snapshot(uint8_t *out, int trigger)
{
    double dt = span() / 500, t0 = now(), p = 1 / hz[sync_ch];
    int pre = (int)lround(500.0 * ((req[8] | req[9] << 8) & 0x0FFF) / 4095), found = 0;
    for (int k = 0; trigger && !found && k < 4000; k++) {
        double a = t0 + k * p / 2000, b = a + p / 2000;
        if ((sample(sync_ch, a) < level) == rising[sync_ch] && (sample(sync_ch, b) >= level) == rising[sync_ch]) {
            for (int n = 0; n < 40; n++) {
                double m = (a + b) / 2;
                if ((sample(sync_ch, m) < level) == rising[sync_ch]) a = m; else b = m;
            }
            t0 = b - pre * dt;
            found = 1;
        }
    }
    for (int i = 0; i < 500; i++)
        for (int c = 0; c < 4; c++)
            put16(out + 96 + 8 * i + 2 * c, (int)lround(sample(c, t0 + i * dt)));
    usleep((useconds_t)(1e6 * (span() > 0.02 ? span() : 0.02)));
    return found;
}

/* One more 160-byte slot of the stream/multimeter ring: the active channels packed as 16-bit
 * words (one, two, or all four per record). The recorder's slow sampling sees the test signal
 * 100 times slower, so that it shows as a slowly varying one. */
static void stream_slot(uint8_t *ans)
{
    static const int ms[7] = {10, 20, 100, 200, 400, 1000, 2000};
    int mask = req[1] & 15, n = 0, act[4];
    for (int c = 0; c < 4; c++)
        if (mask >> c & 1) act[n++] = c;
    if (n > 2 || n == 0) { n = 4; for (int c = 0; c < 4; c++) act[c] = c; }
    int per = 160 / (2 * n), d = req[7] >= 7 && req[7] <= 13 ? ms[req[7] - 7] : 20;
    usleep(d * 1000);
    memmove(ring, ring + 160, 24 * 160);
    for (int i = 0; i < per; i++)
        for (int k = 0; k < n; k++)
            put16(ring + 24 * 160 + 2 * (n * i + k), (int)lround(sample(act[k], (stream_t + i * d * 1e-3 / per) / 100)));
    stream_t += d * 1e-3;
    ring_index = (ring_index + 1) % 25;
    memcpy(ans + 96, ring, sizeof ring);
    ans[3] = 16;                              /* 16-bit samples */
    put16(ans + 4, per);
    ans[6] = (uint8_t)ring_index;
}

static void answer(uint8_t *ans)
{
    ans[0] = req[0]; ans[1] = req[1]; ans[2] = req[6]; ans[3] = req[7];
    put16(ans + 4, 500);
    switch (req[0]) {
    case 0: case 9: snapshot(ans, 1); break;
    case 1: snapshot(ans, 0); break;
    case 11: case 12: case 13: {              /* ignition: period for 900 rpm in bytes 24-27 */
        uint32_t period = 9600000u >> (13 - req[0]);
        snapshot(ans, 1);
        memcpy(ans + 24, &period, 4);
        break;
    }
    case 2: case 10: polls = snapshot(shot, 1) ? 3 : -1; break;
    case 6: ans[6] = polls > 0 && --polls == 0 ? 0xFF : 0; break;
    case 7: memcpy(ans + 96, shot + 96, 4000); break;
    case 8: polls = -1; break;
    case 3: ring_index = 24; stream_t = now(); memset(ring, 0, sizeof ring); break;
    case 4: stream_slot(ans); break;
    case 17: {                                /* device number: version word 2 or 4 on top */
        uint64_t number = ((uint64_t)channels() << 48) | 0x00012345u;
        memcpy(ans + 8, &number, 8);
        break;
    }
    }                                         /* 5, 14, 15 (all offsets 0.0f), 16: header only */
}

FT_STATUS FT_CreateDeviceInfoList(uint32_t *n)
{
    *n = listed = channels() ? 1 : 0;
    return FT_OK;
}

FT_STATUS FT_GetDeviceInfoList(FT_DEVICE_LIST_INFO_NODE *list, uint32_t *n)
{
    if (listed) {
        memset(list, 0, sizeof *list);
        list->Flags = 2; list->Type = 6; list->ID = 0x04036015; list->LocId = 0x11;
        strcpy(list->SerialNumber, "STANDIN1");
        strcpy(list->Description, channels() == 2 ? "Stand-in scope 2ch" : "Stand-in scope 4ch");
    }
    *n = listed;
    return FT_OK;
}

FT_STATUS FT_Open(uint32_t number, void **h)
{
    if (number != 0 || !channels()) return FT_DEVICE_NOT_FOUND;
    last_handle = last_handle % 255 + 1;
    is_open[last_handle] = 1;
    memset(reqs[last_handle], 0, 64);
    *h = (void *)(intptr_t)last_handle;
    return FT_OK;
}

FT_STATUS FT_Close(void *h)
{
    if (!valid(h)) return FT_INVALID_HANDLE;
    is_open[(intptr_t)h] = 0;
    return FT_OK;
}

FT_STATUS FT_SetBaudRate(void *h, uint32_t baud) { return valid(h) ? FT_OK : FT_INVALID_HANDLE; }
FT_STATUS FT_SetDataCharacteristics(void *h, uint8_t bits, uint8_t stop, uint8_t parity) { return valid(h) ? FT_OK : FT_INVALID_HANDLE; }
FT_STATUS FT_SetFlowControl(void *h, uint16_t flow, uint8_t xon, uint8_t xoff) { return valid(h) ? FT_OK : FT_INVALID_HANDLE; }
FT_STATUS FT_SetTimeouts(void *h, uint32_t rd, uint32_t wr) { return valid(h) ? FT_OK : FT_INVALID_HANDLE; }
FT_STATUS FT_Purge(void *h, uint32_t mask) { return valid(h) ? FT_OK : FT_INVALID_HANDLE; }

FT_STATUS FT_Write(void *h, uint8_t *buf, uint32_t size, uint32_t *written)
{
    *written = 0;
    if (!valid(h)) return FT_INVALID_HANDLE;
    if (!channels()) return FT_IO_ERROR;
    req = reqs[(intptr_t)h];
    memcpy(req, buf, size < 64 ? size : 64);
    for (int c = 0; c < 4; c++) {
        if (req[2 + c]) range[c] = req[2 + c];
        dc[c] = req[10 + c] == 0;
        if (req[20 + c]) rising[c] = req[20 + c] == 1;
    }
    if (req[14] >= 1 && req[14] <= 4) sync_ch = req[14] - 1;
    if ((req[15] | req[16] << 8) & 0x0FFF) level = (req[15] | req[16] << 8) & 0x0FFF;
    *written = size;
    return FT_OK;
}

FT_STATUS FT_Read(void *h, uint8_t *buf, uint32_t size, uint32_t *got)
{
    *got = 0;
    if (!valid(h)) return FT_INVALID_HANDLE;
    if (!channels()) return FT_IO_ERROR;
    uint8_t ans[4096] = {0};
    req = reqs[(intptr_t)h];
    answer(ans);
    *got = size < sizeof ans ? size : sizeof ans;
    memcpy(buf, ans, *got);
    return FT_OK;
}
