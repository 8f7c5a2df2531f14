// Stand-in for SELVAFEN_TrigCore.dll, the system module trigger library. Each module named as a
// system module (InstanceName of [Chassis<N>Slot1] for N in [System] ChassisList) in
// $WINDIR/pxiesys.ini has nine lines (PXI_Trig0..7 = bits 0..7, TRIG = bit 8), each with an
// operating type (0 hardware/routed, 1 software in, 2 software out), a route source mask and an
// output value. A line's level is its own value when it is a software output, its source's level
// when routed, otherwise the outside level: the bit mask in the file $STUBS/run/trig/<module>
// (none set when missing). State lives per module name within the process.
// LIBS: -ldl
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NLINES 9
#define TRIG (1 << 8)
#define MAXMOD 16

typedef struct
{
    char name[256];
    int type[NLINES], src[NLINES], value[NLINES];
} module;

static module modules[MAXMOD];
static int nmodules;

typedef unsigned int (*profile_fn)(const char *, const char *, const char *, char *, unsigned int, const char *);

// Reads pxiesys.ini through the kernel32 stand-in, with its Windows ini rules.
static int is_system_module(const char *name)
{
    char path[4096], list[1024], sec[64], inst[256];
    void *k = dlopen("libkernel32.so", RTLD_NOW);
    profile_fn read = k ? (profile_fn)dlsym(k, "GetPrivateProfileString") : NULL;
    if (!read || !*name)
        return 0;
    snprintf(path, sizeof path, "%s/pxiesys.ini", getenv("WINDIR") ? getenv("WINDIR") : ".");
    read("System", "ChassisList", "", list, sizeof list, path);
    for (char *t = strtok(list, ", "); t; t = strtok(NULL, ", ")) {
        snprintf(sec, sizeof sec, "Chassis%sSlot1", t);
        read(sec, "InstanceName", "", inst, sizeof inst, path);
        if (strcmp(inst, name) == 0)
            return 1;
    }
    return 0;
}

static module *mod(void *h)
{
    for (int i = 0; i < nmodules; i++)
        if (h == &modules[i])
            return &modules[i];
    return NULL;
}

// The index 0..8 of a one-bit line mask, or -1.
static int line_index(int line)
{
    if (line <= 0 || line > TRIG || (line & (line - 1)))
        return -1;
    return __builtin_ctz(line);
}

static int level(module *m, int i, int depth)
{
    if (m->type[i] == 2)
        return m->value[i];
    if (m->type[i] == 0 && m->src[i] && depth < NLINES)
        return level(m, line_index(m->src[i]), depth + 1);
    char path[4096];
    unsigned int outside = 0;
    snprintf(path, sizeof path, "%s/run/trig/%s", getenv("STUBS") ? getenv("STUBS") : ".", m->name);
    FILE *f = fopen(path, "r");
    if (f) {
        if (fscanf(f, "%i", &outside) != 1)
            outside = 0;
        fclose(f);
    }
    return (outside >> i) & 1;
}

int SELVAFEN_Trig_Open(const char *name, void **handle)
{
    if (!name || !is_system_module(name))
        return -1;
    for (int i = 0; i < nmodules; i++)
        if (strcmp(modules[i].name, name) == 0) {
            *handle = &modules[i];
            return 0;
        }
    if (nmodules == MAXMOD)
        return -2;
    module *m = &modules[nmodules++];
    snprintf(m->name, sizeof m->name, "%s", name);
    *handle = m;
    return 0;
}

int SELVAFEN_Trig_Close(void *handle)
{
    return mod(handle) ? 0 : -3;
}

int SELVAFEN_Trig_SetConfig(void *handle, int line, int type)
{
    module *m = mod(handle);
    int i = line_index(line);
    if (!m)
        return -3;
    if (i < 0 || type < 0 || type > 2)
        return -4;
    m->type[i] = type;
    if (type != 0)
        m->src[i] = 0;
    return 0;
}

int SELVAFEN_Trig_GetConfig(void *handle, int line, int *type)
{
    module *m = mod(handle);
    int i = line_index(line);
    if (!m)
        return -3;
    if (i < 0)
        return -4;
    *type = m->type[i];
    return 0;
}

// Only a software output takes a value.
int SELVAFEN_Trig_SetValue(void *handle, int line, int value)
{
    module *m = mod(handle);
    int i = line_index(line);
    if (!m)
        return -3;
    if (i < 0 || m->type[i] != 2)
        return -4;
    m->value[i] = value != 0;
    return 0;
}

int SELVAFEN_Trig_GetValue(void *handle, int line, int *value)
{
    module *m = mod(handle);
    int i = line_index(line);
    if (!m)
        return -3;
    if (i < 0)
        return -4;
    *value = level(m, i, 0);
    return 0;
}

// Routes run between TRIG and a PXI line, either way; source 0 removes the route. The
// destination is put in hardware mode.
int SELVAFEN_Trig_SetRouteSignal(void *handle, int dest, int source)
{
    module *m = mod(handle);
    int i = line_index(dest);
    if (!m)
        return -3;
    if (i < 0 || (source && (line_index(source) < 0 || source == dest || (dest != TRIG && source != TRIG))))
        return -4;
    m->type[i] = 0;
    m->src[i] = source;
    return 0;
}

int SELVAFEN_Trig_GetRouteSignal(void *handle, int dest, int *source)
{
    module *m = mod(handle);
    int i = line_index(dest);
    if (!m)
        return -3;
    if (i < 0)
        return -4;
    *source = m->src[i];
    return 0;
}
