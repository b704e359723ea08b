/*
 * Stand-in for the CP210x vendor libraries (CP210xManufacturing.dll, CP210xRuntime.dll), for the
 * CreateFile/CloseHandle calls of kernel32.dll that open a COM port, and for the adaptors behind
 * them. It is not the vendor's code: it simulates the devices listed in the text file named by
 * the environment variable CP210X_STUB_DEVICES, and writes every change back to that file.
 *
 * File format, one keyword a line, numbers in C notation (0x.. or decimal):
 *   device PORT                     starts a device on that port, e.g. /dev/ttyUSB0
 *   vid N, pid N, version N, part N, lock N, maxpower N, selfpower N, latch N
 *   serial TEXT, product TEXT       the rest of the line
 *   port MODE RESET_LATCH SUSPEND_LATCH ENHANCEDFXN
 *   portfail 1                      reading the port config fails on this device
 *   baud ROW BAUDGEN TIMER0RELOAD PRESCALER BAUDRATE    ROW 0 to 31; rows not given are 0
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define CP210x_SUCCESS 0x00
#define CP210x_INVALID_HANDLE 0x01
#define CP210x_DEVICE_IO_FAILED 0x03
#define CP210x_DEVICE_NOT_FOUND 0xFF
#define MAX_DEVICES 32
#define NUM_BAUD_CONFIGS 32
#define MAX_SERIAL_STRLEN 63
#define MAX_PRODUCT_STRLEN 126

typedef struct { uint16_t BaudGen; uint16_t Timer0Reload; uint8_t Prescaler; uint32_t BaudRate; } BAUD_CONFIG;
typedef struct { uint16_t Mode; uint16_t Reset_Latch; uint16_t Suspend_Latch; uint8_t EnhancedFxn; } PORT_CONFIG;

typedef struct
{
    char port[128];
    char serial[128];
    char product[128];
    unsigned long vid, pid, version, part, lock, maxpower, selfpower, latch, portfail;
    PORT_CONFIG config;
    BAUD_CONFIG baud[NUM_BAUD_CONFIGS];
} DEVICE;

static DEVICE devices[MAX_DEVICES];
static int device_count = -1;

static void load(void)
{
    const char *path = getenv("CP210X_STUB_DEVICES");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[512], word[32];
    DEVICE *d = NULL;

    device_count = 0;
    memset(devices, 0, sizeof(devices));
    if (!f)
        return;
    while (fgets(line, sizeof(line), f))
    {
        char *rest;
        int used = 0;
        unsigned long v[5] = { 0 };

        line[strcspn(line, "\r\n")] = 0;
        if (sscanf(line, "%31s %n", word, &used) < 1 || word[0] == '#')
            continue;
        rest = line + used;
        if (!strcmp(word, "device") && device_count < MAX_DEVICES)
        {
            d = &devices[device_count++];
            snprintf(d->port, sizeof(d->port), "%s", rest);
            continue;
        }
        if (!d)
            continue;
        sscanf(rest, "%li %li %li %li %li", (long *)&v[0], (long *)&v[1], (long *)&v[2], (long *)&v[3], (long *)&v[4]);
        if (!strcmp(word, "serial")) snprintf(d->serial, sizeof(d->serial), "%s", rest);
        else if (!strcmp(word, "product")) snprintf(d->product, sizeof(d->product), "%s", rest);
        else if (!strcmp(word, "vid")) d->vid = v[0];
        else if (!strcmp(word, "pid")) d->pid = v[0];
        else if (!strcmp(word, "version")) d->version = v[0];
        else if (!strcmp(word, "part")) d->part = v[0];
        else if (!strcmp(word, "lock")) d->lock = v[0];
        else if (!strcmp(word, "maxpower")) d->maxpower = v[0];
        else if (!strcmp(word, "selfpower")) d->selfpower = v[0];
        else if (!strcmp(word, "latch")) d->latch = v[0];
        else if (!strcmp(word, "portfail")) d->portfail = v[0];
        else if (!strcmp(word, "port"))
        {
            d->config.Mode = v[0];
            d->config.Reset_Latch = v[1];
            d->config.Suspend_Latch = v[2];
            d->config.EnhancedFxn = v[3];
        }
        else if (!strcmp(word, "baud") && v[0] < NUM_BAUD_CONFIGS)
        {
            d->baud[v[0]].BaudGen = v[1];
            d->baud[v[0]].Timer0Reload = v[2];
            d->baud[v[0]].Prescaler = v[3];
            d->baud[v[0]].BaudRate = v[4];
        }
    }
    fclose(f);
}

static void save(void)
{
    const char *path = getenv("CP210X_STUB_DEVICES");
    FILE *f = path ? fopen(path, "w") : NULL;

    if (!f)
        return;
    for (int i = 0; i < device_count; i++)
    {
        DEVICE *d = &devices[i];
        fprintf(f, "device %s\nvid 0x%04lX\npid 0x%04lX\nserial %s\nproduct %s\n", d->port, d->vid, d->pid, d->serial, d->product);
        fprintf(f, "version 0x%04lX\npart %lu\nlock %lu\nmaxpower %lu\nselfpower %lu\nlatch 0x%04lX\n", d->version, d->part, d->lock, d->maxpower, d->selfpower, d->latch);
        if (d->portfail)
            fprintf(f, "portfail %lu\n", d->portfail);
        fprintf(f, "port 0x%04X 0x%04X 0x%04X 0x%02X\n", d->config.Mode, d->config.Reset_Latch, d->config.Suspend_Latch, d->config.EnhancedFxn);
        for (int r = 0; r < NUM_BAUD_CONFIGS; r++)
            fprintf(f, "baud %d %u %u %u %u\n", r, d->baud[r].BaudGen, d->baud[r].Timer0Reload, d->baud[r].Prescaler, d->baud[r].BaudRate);
        fprintf(f, "\n");
    }
    fclose(f);
}

/* A handle is the device's index plus one, from CP210x_Open and CreateFile alike. */
static DEVICE *device_of(void *handle)
{
    intptr_t i = (intptr_t)handle - 1;

    if (device_count < 0)
        load();
    return (i >= 0 && i < device_count) ? &devices[i] : NULL;
}

static int get_string(const char *text, int max, void *buffer, uint8_t *length)
{
    int n = strlen(text) < (size_t)max ? (int)strlen(text) : max;

    memcpy(buffer, text, n);
    *length = (uint8_t)n;
    return CP210x_SUCCESS;
}

#define GET_VALUE(NAME, TYPE, FIELD) \
    int NAME(void *handle, TYPE *value) \
    { \
        DEVICE *d = device_of(handle); \
        if (!d) return CP210x_INVALID_HANDLE; \
        *value = (TYPE)d->FIELD; \
        return CP210x_SUCCESS; \
    }

int CP210x_GetNumDevices(uint32_t *count)
{
    load();
    *count = device_count;
    return CP210x_SUCCESS;
}

int CP210x_Open(uint32_t index, void **handle)
{
    if (device_count < 0)
        load();
    if (index >= (uint32_t)device_count)
        return CP210x_DEVICE_NOT_FOUND;
    *handle = (void *)(intptr_t)(index + 1);
    return CP210x_SUCCESS;
}

int CP210x_Close(void *handle)
{
    return device_of(handle) ? CP210x_SUCCESS : CP210x_INVALID_HANDLE;
}

GET_VALUE(CP210x_GetDeviceVid, uint16_t, vid)
GET_VALUE(CP210x_GetDevicePid, uint16_t, pid)
GET_VALUE(CP210x_GetDeviceVersion, uint16_t, version)
GET_VALUE(CP210x_GetLockValue, uint8_t, lock)
GET_VALUE(CP210x_GetMaxPower, uint8_t, maxpower)
GET_VALUE(CP210x_GetPartNumber, uint8_t, part)
GET_VALUE(CP210x_GetSelfPower, uint8_t, selfpower)
GET_VALUE(CP210xRT_ReadLatch, uint16_t, latch)

int CP210x_GetDeviceProductString(void *handle, void *buffer, uint8_t *length, int ascii)
{
    DEVICE *d = device_of(handle);

    return d ? get_string(d->product, MAX_PRODUCT_STRLEN, buffer, length) : CP210x_INVALID_HANDLE;
}

int CP210x_GetDeviceSerialNumber(void *handle, void *buffer, uint8_t *length, int ascii)
{
    DEVICE *d = device_of(handle);

    return d ? get_string(d->serial, MAX_SERIAL_STRLEN, buffer, length) : CP210x_INVALID_HANDLE;
}

int CP210xRT_GetDeviceProductString(void *handle, void *buffer, uint8_t *length, int ascii)
{
    return CP210x_GetDeviceProductString(handle, buffer, length, ascii);
}

int CP210xRT_GetDeviceSerialNumber(void *handle, void *buffer, uint8_t *length, int ascii)
{
    return CP210x_GetDeviceSerialNumber(handle, buffer, length, ascii);
}

int CP210x_GetBaudRateConfig(void *handle, BAUD_CONFIG *table)
{
    DEVICE *d = device_of(handle);

    if (!d)
        return CP210x_INVALID_HANDLE;
    memcpy(table, d->baud, sizeof(d->baud));
    return CP210x_SUCCESS;
}

int CP210x_SetBaudRateConfig(void *handle, BAUD_CONFIG *table)
{
    DEVICE *d = device_of(handle);

    if (!d)
        return CP210x_INVALID_HANDLE;
    memcpy(d->baud, table, sizeof(d->baud));
    save();
    return CP210x_SUCCESS;
}

int CP210x_GetPortConfig(void *handle, PORT_CONFIG *config)
{
    DEVICE *d = device_of(handle);

    if (!d)
        return CP210x_INVALID_HANDLE;
    if (d->portfail)
        return CP210x_DEVICE_IO_FAILED;
    *config = d->config;
    return CP210x_SUCCESS;
}

int CP210x_SetPortConfig(void *handle, PORT_CONFIG *config)
{
    DEVICE *d = device_of(handle);

    if (!d)
        return CP210x_INVALID_HANDLE;
    d->config = *config;
    save();
    return CP210x_SUCCESS;
}

int CP210xRT_WriteLatch(void *handle, uint16_t mask, uint16_t latch)
{
    DEVICE *d = device_of(handle);

    if (!d)
        return CP210x_INVALID_HANDLE;
    d->latch = (d->latch & ~mask) | (latch & mask);
    save();
    return CP210x_SUCCESS;
}

/* kernel32: the path is "\\.\" and the port name; a port with no device gives INVALID_HANDLE_VALUE. */
void *CreateFile(const char *path, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t flags, void *template_file)
{
    const char *name = strncmp(path, "\\\\.\\", 4) ? path : path + 4;

    if (device_count < 0)
        load();
    for (int i = 0; i < device_count; i++)
    {
        if (!strcmp(devices[i].port, name))
            return (void *)(intptr_t)(i + 1);
    }
    return (void *)(intptr_t)-1;
}

int CloseHandle(void *handle)
{
    return device_of(handle) != NULL;
}
