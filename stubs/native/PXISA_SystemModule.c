// Stand-in for a PXISA system module driver library, the one named by the registry value
// HKLM\SOFTWARE\PXISA\Services\System Modules\<vendor>\<model> "Library" (loaded through
// kernel32's LoadLibrary). The modules are the lines of $STUB_HOST/systemmodules.txt
// (vendor | model | name | address info); vendor and model compare without case, as Mono's
// registry gives key names in lower case. Indexes are 1-based. Each module reaches over SMBus the
// chassis MCU (slave 0x5A, or 0xC6), whose registers start from $STUB_HOST/chassismcu.txt
// (command | value), and the backplane FPGA (slave 0x58; trigger-bus control words at 0x1C and
// 0x1E), all zero at start: send byte selects a command, receive byte returns its low then high
// byte, write/read word write/read it (an MCU write command, 0x80 + read command, also sets what
// the read command returns).
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define PXISA_SUCCESS 0
#define PXISA_ERROR_INVALID_PARAMETER (-1)
#define PXISA_ERROR_NOT_SUPPORTED (-2)
#define PXISA_ERROR_NO_DEVICE (-3)
#define MAXMOD 16

enum { SEND_BYTE = 1, RECEIVE_BYTE = 2, WRITE_WORD = 5, READ_WORD = 6 };

typedef struct
{
    char vendor[64], model[64], name[64], address[64];
    unsigned short reg[256], fpga[256];
    int selected, nextByte;
} module;

static module modules[MAXMOD];
static int nmodules = -1;

static char *field(char **rest)
{
    char *f = strsep(rest, "|");
    if (!f)
        return "";
    while (*f == ' ' || *f == '\t')
        f++;
    char *e = f + strlen(f);
    while (e > f && strchr(" \t\r\n", e[-1]))
        *--e = 0;
    return f;
}

static FILE *host_file(const char *name)
{
    char path[4096];
    snprintf(path, sizeof path, "%s/%s", getenv("STUB_HOST") ? getenv("STUB_HOST") : ".", name);
    return fopen(path, "r");
}

static void load(void)
{
    char line[1024];
    unsigned short reg[256] = {0};
    nmodules = 0;
    FILE *f = host_file("chassismcu.txt");
    while (f && fgets(line, sizeof line, f)) {
        char *rest = line;
        if (line[0] == '#' || !strchr(line, '|'))
            continue;
        int cmd = (int)strtol(field(&rest), NULL, 16);
        reg[cmd & 0xFF] = (unsigned short)atoi(field(&rest));
    }
    if (f)
        fclose(f);
    f = host_file("systemmodules.txt");
    while (f && nmodules < MAXMOD && fgets(line, sizeof line, f)) {
        char *rest = line;
        if (line[0] == '#' || !strchr(line, '|'))
            continue;
        module *m = &modules[nmodules++];
        snprintf(m->vendor, sizeof m->vendor, "%s", field(&rest));
        snprintf(m->model, sizeof m->model, "%s", field(&rest));
        snprintf(m->name, sizeof m->name, "%s", field(&rest));
        snprintf(m->address, sizeof m->address, "%s", field(&rest));
        memcpy(m->reg, reg, sizeof reg);
    }
    if (f)
        fclose(f);
}

// The index-th (1-based) module of vendor/model, or with index 0 the count of them.
static module *find(const char *vendor, const char *model, int index, int *count)
{
    if (nmodules < 0)
        load();
    int n = 0;
    for (int i = 0; i < nmodules; i++)
        if (vendor && model && strcasecmp(modules[i].vendor, vendor) == 0 && strcasecmp(modules[i].model, model) == 0 && ++n == index)
            return &modules[i];
    if (count)
        *count = n;
    return NULL;
}

static module *by_name(const char *name, const char *address)
{
    if (nmodules < 0)
        load();
    for (int i = 0; i < nmodules; i++)
        if (name && address && strcmp(modules[i].name, name) == 0 && strcmp(modules[i].address, address) == 0)
            return &modules[i];
    return NULL;
}

int PXISA_SystemModule_GetCount(const char *vendor, const char *model, int *count)
{
    if (!count)
        return PXISA_ERROR_INVALID_PARAMETER;
    find(vendor, model, 0, count);
    return PXISA_SUCCESS;
}

int PXISA_SystemModule_GetName(const char *vendor, const char *model, int index, char *name, char *address)
{
    module *m = find(vendor, model, index, NULL);
    if (!m || !name || !address)
        return m ? PXISA_ERROR_INVALID_PARAMETER : PXISA_ERROR_NO_DEVICE;
    strcpy(name, m->name);
    strcpy(address, m->address);
    return PXISA_SUCCESS;
}

// No information field is served by these modules.
int PXISA_SystemModule_GetInformation(const char *name, const char *address, int field, int *value)
{
    if (!by_name(name, address) || !value)
        return PXISA_ERROR_NO_DEVICE;
    *value = 0;
    return PXISA_ERROR_NOT_SUPPORTED;
}

int PXISA_SystemModule_SMBusOperation(const char *name, const char *address, int protocol, int slave, int cmd,
                                      int pecErr, int writeCount, unsigned char *writeBuffer, int *readCount,
                                      unsigned char *readBuffer)
{
    module *m = by_name(name, address);
    if (!m || (slave != 0x5A && slave != 0xC6 && slave != 0x58))
        return PXISA_ERROR_NO_DEVICE;
    unsigned short *reg = slave == 0x58 ? m->fpga : m->reg;
    cmd &= 0xFF;
    switch (protocol) {
    case SEND_BYTE:
        m->selected = cmd;
        m->nextByte = 0;
        return PXISA_SUCCESS;
    case RECEIVE_BYTE:
        if (!readBuffer || !readCount || *readCount < 1)
            return PXISA_ERROR_INVALID_PARAMETER;
        readBuffer[0] = (unsigned char)(reg[m->selected] >> (8 * m->nextByte));
        m->nextByte ^= 1;
        *readCount = 1;
        return PXISA_SUCCESS;
    case WRITE_WORD:
        if (!writeBuffer || writeCount < 2)
            return PXISA_ERROR_INVALID_PARAMETER;
        reg[cmd] = (unsigned short)(writeBuffer[0] | writeBuffer[1] << 8);
        if (slave != 0x58 && (cmd & 0x80))
            reg[cmd & 0x7F] = reg[cmd];
        return PXISA_SUCCESS;
    case READ_WORD:
        if (!readBuffer || !readCount || *readCount < 2)
            return PXISA_ERROR_INVALID_PARAMETER;
        readBuffer[0] = (unsigned char)reg[cmd];
        readBuffer[1] = (unsigned char)(reg[cmd] >> 8);
        *readCount = 2;
        return PXISA_SUCCESS;
    default:
        return PXISA_ERROR_NOT_SUPPORTED;
    }
}
