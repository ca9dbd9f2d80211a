/* Plain stand-in for the PicoScope 4000 driver (ps4000.dll) that the runtime's oscilloscope
 * (009 AppLayer/Oscilloscope, PS4000Driver) imports. No oscilloscope is attached to this machine:
 * opening a unit reports that none was found, and every call on a unit reports an invalid handle,
 * as the driver does when no unit is open. */
#include <stdint.h>
#include <string.h>

#define PICO_OK 0x00
#define PICO_NOT_FOUND 0x03
#define PICO_INVALID_HANDLE 0x0C

typedef void (*block_ready)(int16_t handle, int16_t status, void **parameter);
typedef void (*streaming_ready)(int16_t, int32_t, uint32_t, int16_t, uint32_t, int16_t, int16_t, void **);

int16_t ps4000ApplyFix(int32_t fix, int16_t value) { return PICO_OK; }

int16_t ps4000OpenUnit(int16_t *handle)
{
    *handle = 0;
    return PICO_NOT_FOUND;
}

int16_t ps4000CloseUnit(int16_t handle) { return PICO_INVALID_HANDLE; }

int16_t ps4000GetUnitInfo(int16_t handle, char *info, int16_t length, int16_t *required, int16_t type)
{
    if (length > 0)
        info[0] = '\0';
    *required = 1;
    return PICO_INVALID_HANDLE;
}

int16_t ps4000SetChannel(int16_t handle, int16_t channel, int16_t enabled, int16_t dc, int32_t range) { return PICO_INVALID_HANDLE; }

int16_t ps4000GetTimebase(int16_t handle, uint32_t timebase, int32_t samples, int32_t *ns, int16_t oversample, int32_t *max, uint16_t segment)
{
    return PICO_INVALID_HANDLE;
}

int16_t ps4000SetTriggerChannelConditions(int16_t handle, void *conditions, int16_t count) { return PICO_INVALID_HANDLE; }

int16_t ps4000SetTriggerChannelDirections(int16_t handle, int32_t a, int32_t b, int32_t c, int32_t d, int32_t ext, int32_t aux)
{
    return PICO_INVALID_HANDLE;
}

int16_t ps4000SetTriggerChannelProperties(int16_t handle, void *properties, int16_t count, int16_t aux, int32_t autoTrigger)
{
    return PICO_INVALID_HANDLE;
}

int16_t ps4000RunBlock(int16_t handle, int32_t pre, int32_t post, uint32_t timebase, int16_t oversample, int32_t *indisposed,
                       uint16_t segment, block_ready ready, void **parameter)
{
    return PICO_INVALID_HANDLE;
}

int16_t ps4000RunStreaming(int16_t handle, uint32_t *interval, int16_t units, uint32_t pre, uint32_t post, int16_t autoStop,
                           uint32_t ratio, uint32_t overview)
{
    return PICO_INVALID_HANDLE;
}

int16_t ps4000Stop(int16_t handle) { return PICO_INVALID_HANDLE; }

int16_t ps4000GetValues(int16_t handle, uint32_t start, uint32_t *samples, uint32_t ratio, int16_t mode, uint16_t segment, int16_t *overflow)
{
    *samples = 0;
    return PICO_INVALID_HANDLE;
}

int16_t ps4000GetStreamingLatestValues(int16_t handle, streaming_ready ready, void **parameter) { return PICO_INVALID_HANDLE; }

int16_t ps4000SetDataBuffer(int16_t handle, int16_t channel, int16_t *buffer, int32_t length) { return PICO_INVALID_HANDLE; }
