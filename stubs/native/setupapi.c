// Stand-in for the device enumeration calls of Windows setupapi.dll (SetupDiGetClassDevs,
// SetupDiEnumDeviceInfo, SetupDiGetDeviceInstanceId, SetupDiGetDeviceRegistryProperty,
// SetupDiDestroyDeviceInfoList). The present devices are the lines of $STUB_HOST/pci.txt:
// instance id | bus | device | function | description | manufacturer | location path
// Strings are ANSI (UTF-8 here). Errors are Windows' codes, left in errno for GetLastError.
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_INVALID_USER_BUFFER 1784
#define DIGCF_ALLCLASSES 0x4
#define REG_SZ 1
#define REG_DWORD 4
#define REG_MULTI_SZ 7
#define SPDRP_DEVICEDESC 0
#define SPDRP_MFG 11
#define SPDRP_BUSNUMBER 21
#define SPDRP_ADDRESS 28
#define SPDRP_LOCATION_PATHS 35

typedef struct
{
    char id[256], desc[256], mfg[256], location[256];
    int bus, device, function;
} device;

typedef struct
{
    int count;
    device devices[256];
} device_set;

typedef struct
{
    unsigned int size;
    unsigned char classGuid[16];
    unsigned int devInst;
    void *reserved;
} sp_devinfo_data;

static char *field(char **rest)
{
    char *f = strsep(rest, "|");
    if (!f)
        return "";
    while (*f == ' ' || *f == '\t')
        f++;
    char *e = f + strlen(f);
    while (e > f && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\n' || e[-1] == '\r'))
        *--e = 0;
    return f;
}

// Only "all classes" is served; the enumerator ("PCI") keeps ids that start with it.
device_set *SetupDiGetClassDevs(const void *classGuid, const char *enumerator, void *hwnd, int flags)
{
    if (!(flags & DIGCF_ALLCLASSES)) {
        errno = ERROR_INVALID_PARAMETER;
        return (device_set *)-1;
    }
    char path[4096], line[2048];
    snprintf(path, sizeof path, "%s/pci.txt", getenv("STUB_HOST") ? getenv("STUB_HOST") : ".");
    device_set *set = calloc(1, sizeof *set);
    FILE *f = fopen(path, "r");
    while (f && set->count < 256 && fgets(line, sizeof line, f)) {
        char *rest = line;
        if (line[0] == '#' || !strchr(line, '|'))
            continue;
        device *d = &set->devices[set->count];
        snprintf(d->id, sizeof d->id, "%s", field(&rest));
        d->bus = atoi(field(&rest));
        d->device = atoi(field(&rest));
        d->function = atoi(field(&rest));
        snprintf(d->desc, sizeof d->desc, "%s", field(&rest));
        snprintf(d->mfg, sizeof d->mfg, "%s", field(&rest));
        snprintf(d->location, sizeof d->location, "%s", field(&rest));
        size_t n = enumerator ? strlen(enumerator) : 0;
        if (!enumerator || (strncasecmp(d->id, enumerator, n) == 0 && d->id[n] == '\\'))
            set->count++;
    }
    if (f)
        fclose(f);
    return set;
}

int SetupDiEnumDeviceInfo(device_set *set, int index, sp_devinfo_data *data)
{
    if (data->size != sizeof *data) {
        errno = ERROR_INVALID_USER_BUFFER;
        return 0;
    }
    if (index < 0 || index >= set->count) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    memset(data->classGuid, 0, sizeof data->classGuid);
    data->devInst = index + 1;
    return 1;
}

static device *of(device_set *set, sp_devinfo_data *data)
{
    if (data->devInst < 1 || (int)data->devInst > set->count) {
        errno = ERROR_INVALID_PARAMETER;
        return NULL;
    }
    return &set->devices[data->devInst - 1];
}

int SetupDiGetDeviceInstanceId(device_set *set, sp_devinfo_data *data, char *id, int size, int *required)
{
    device *d = of(set, data);
    if (!d)
        return 0;
    int n = (int)strlen(d->id) + 1;
    if (required)
        *required = n;
    if (size < n) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memcpy(id, d->id, n);
    return 1;
}

// Serves the description, manufacturer, bus number, address (device << 16 | function) and
// location paths (a multi-string of one path). An empty text field is missing data.
int SetupDiGetDeviceRegistryProperty(device_set *set, sp_devinfo_data *data, unsigned int property,
                                     unsigned int *type, unsigned char *buffer, unsigned int size,
                                     int *required)
{
    device *d = of(set, data);
    unsigned int value, n;
    const char *text = NULL;
    if (!d)
        return 0;
    switch (property) {
    case SPDRP_DEVICEDESC:
        text = d->desc;
        break;
    case SPDRP_MFG:
        text = d->mfg;
        break;
    case SPDRP_LOCATION_PATHS:
        text = d->location;
        break;
    case SPDRP_BUSNUMBER:
        value = d->bus;
        break;
    case SPDRP_ADDRESS:
        value = (d->device << 16) | d->function;
        break;
    default:
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    if (text && !*text) {
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    *type = !text ? REG_DWORD : property == SPDRP_LOCATION_PATHS ? REG_MULTI_SZ : REG_SZ;
    n = !text ? 4 : (unsigned int)strlen(text) + (*type == REG_MULTI_SZ ? 2 : 1);
    if (required)
        *required = n;
    if (size < n) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    if (text) {
        memset(buffer, 0, n);
        memcpy(buffer, text, strlen(text));
    } else
        memcpy(buffer, &value, 4);
    return 1;
}

int SetupDiDestroyDeviceInfoList(device_set *set)
{
    if (set && set != (device_set *)-1)
        free(set);
    return 1;
}
