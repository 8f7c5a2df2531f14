// Stand-in for a PXISA trigger manager library, the one named by the registry value
// HKLM\SOFTWARE\PXISA\Services\Trigger Managers\<vendor>[\<model>] "Library" (loaded through
// kernel32's LoadLibrary). A chassis of $WINDIR/pxiesys.ini or pxisys.ini ([System] ChassisList)
// has trigger buses 1..3 of eight lines each. A client (session, with its label) reserves lines,
// routes a reserved destination line from a source line, and clears routes; line information
// gives the state (0 not reserved, 1 reserved, 2 reserved and routed), the route source and the
// reserving client's label. State lives per chassis within the process.
// LIBS: -ldl
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define PXISA_SUCCESS 0
#define PXISA_ERROR_INVALID_PARAMETER (-1)
#define PXISA_ERROR_NO_DEVICE (-3)
#define PXISA_ERROR_RESERVED (-4)
#define PXISA_ERROR_NOT_RESERVED (-5)
#define NBUS 3
#define NLINE 8
#define MAXCHASSIS 16

typedef struct
{
    int state, srcBus, srcLine;
    char label[128];
} line_t;

typedef struct
{
    int number;
    line_t lines[NBUS + 1][NLINE];
} chassis_t;

typedef struct
{
    chassis_t *chassis;
    char label[128];
} session_t;

static chassis_t chassis[MAXCHASSIS];
static int nchassis;

typedef unsigned int (*profile_fn)(const char *, const char *, const char *, char *, unsigned int, const char *);

// Whether the chassis number is listed in pxiesys.ini or pxisys.ini (read through the kernel32
// stand-in, with its Windows ini rules).
static int chassis_exists(int number)
{
    char path[4096], list[1024];
    void *k = dlopen("libkernel32.so", RTLD_NOW);
    profile_fn read = k ? (profile_fn)dlsym(k, "GetPrivateProfileString") : NULL;
    const char *files[] = {"pxiesys.ini", "pxisys.ini"};
    for (int i = 0; read && i < 2; i++) {
        snprintf(path, sizeof path, "%s/%s", getenv("WINDIR") ? getenv("WINDIR") : ".", files[i]);
        read("System", "ChassisList", "", list, sizeof list, path);
        for (char *t = strtok(list, ", "); t; t = strtok(NULL, ", "))
            if (atoi(t) == number)
                return 1;
    }
    return 0;
}

static line_t *line_of(session_t *s, int bus, int line)
{
    if (!s || bus < 1 || bus > NBUS || line < 0 || line >= NLINE)
        return NULL;
    return &s->chassis->lines[bus][line];
}

int PXISA_ChassisTrig_OpenChassis(int number, const char *clientLabel, session_t **session)
{
    if (!session || !clientLabel)
        return PXISA_ERROR_INVALID_PARAMETER;
    *session = NULL;
    if (!chassis_exists(number))
        return PXISA_ERROR_NO_DEVICE;
    chassis_t *c = NULL;
    for (int i = 0; i < nchassis; i++)
        if (chassis[i].number == number)
            c = &chassis[i];
    if (!c) {
        if (nchassis == MAXCHASSIS)
            return PXISA_ERROR_NO_DEVICE;
        c = &chassis[nchassis++];
        c->number = number;
    }
    session_t *s = calloc(1, sizeof *s);
    s->chassis = c;
    snprintf(s->label, sizeof s->label, "%s", clientLabel);
    *session = s;
    return PXISA_SUCCESS;
}

int PXISA_ChassisTrig_CloseChassis(session_t *session)
{
    if (!session)
        return PXISA_ERROR_INVALID_PARAMETER;
    free(session);
    return PXISA_SUCCESS;
}

// Reserving takes a free line (or one this client holds); releasing frees a line this client
// holds, with its route.
int PXISA_ChassisTrig_SetReservation(session_t *session, int bus, int line, int reserve)
{
    line_t *l = line_of(session, bus, line);
    if (!l)
        return PXISA_ERROR_INVALID_PARAMETER;
    if (l->state && strcmp(l->label, session->label) != 0)
        return PXISA_ERROR_RESERVED;
    if (reserve) {
        if (!l->state)
            l->state = 1;
        snprintf(l->label, sizeof l->label, "%s", session->label);
    } else {
        memset(l, 0, sizeof *l);
    }
    return PXISA_SUCCESS;
}

int PXISA_ChassisTrig_SetRoute(session_t *session, int srcBus, int srcLine, int destBus, int destLine)
{
    line_t *d = line_of(session, destBus, destLine);
    if (!d || !line_of(session, srcBus, srcLine) || (srcBus == destBus && srcLine == destLine))
        return PXISA_ERROR_INVALID_PARAMETER;
    if (!d->state || strcmp(d->label, session->label) != 0)
        return PXISA_ERROR_NOT_RESERVED;
    d->state = 2;
    d->srcBus = srcBus;
    d->srcLine = srcLine;
    return PXISA_SUCCESS;
}

int PXISA_ChassisTrig_ClearRoute(session_t *session, int destBus, int destLine)
{
    line_t *d = line_of(session, destBus, destLine);
    if (!d)
        return PXISA_ERROR_INVALID_PARAMETER;
    if (!d->state || strcmp(d->label, session->label) != 0)
        return PXISA_ERROR_NOT_RESERVED;
    d->state = 1;
    d->srcBus = d->srcLine = 0;
    return PXISA_SUCCESS;
}

int PXISA_ChassisTrig_GetLineInformation(session_t *session, int bus, int line, int *state, int *srcBus,
                                         int *srcLine, char *clientLabel)
{
    line_t *l = line_of(session, bus, line);
    if (!l || !state || !srcBus || !srcLine)
        return PXISA_ERROR_INVALID_PARAMETER;
    *state = l->state;
    *srcBus = l->srcBus;
    *srcLine = l->srcLine;
    if (clientLabel)
        strcpy(clientLabel, l->label);
    return PXISA_SUCCESS;
}
