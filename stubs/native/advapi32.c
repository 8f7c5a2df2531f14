// Stand-in for the service control manager calls of Windows advapi32.dll (OpenSCManager,
// CreateService, OpenService, StartService, ControlService, DeleteService, CloseServiceHandle).
// The service table is the file $STUBS/run/services.txt, one service a line:
// name, display name, type, start type, state (1 stopped, 4 running), marked for delete, binary
// path, tab-separated. Errors are Windows' codes, left in errno for GetLastError.
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_SERVICE_CONTROL 1052
#define ERROR_SERVICE_ALREADY_RUNNING 1056
#define ERROR_SERVICE_DOES_NOT_EXIST 1060
#define ERROR_SERVICE_NOT_ACTIVE 1062
#define ERROR_SERVICE_MARKED_FOR_DELETE 1072
#define ERROR_SERVICE_EXISTS 1073
#define ERROR_DUPLICATE_SERVICE_NAME 1078
#define SERVICE_CONTROL_STOP 1
#define SERVICE_STOPPED 1
#define SERVICE_RUNNING 4
#define MAXSVC 128

typedef struct
{
    char name[256], display[256], path[1024];
    int type, start, state, deleted;
} service;

typedef struct
{
    int magic;
    char name[256]; // empty for the manager itself
} sc_handle;

typedef struct
{
    int type, state, accepted, exitCode, specificExitCode, checkPoint, waitHint;
} service_status;

static service table[MAXSVC];
static int count;

static void table_path(char *out, size_t n)
{
    snprintf(out, n, "%s/run/services.txt", getenv("STUBS") ? getenv("STUBS") : ".");
}

static void load(void)
{
    char path[4096], line[2048];
    table_path(path, sizeof path);
    count = 0;
    FILE *f = fopen(path, "r");
    while (f && count < MAXSVC && fgets(line, sizeof line, f)) {
        service *s = &table[count];
        line[strcspn(line, "\n")] = 0;
        if (sscanf(line, "%255[^\t]\t%255[^\t]\t%d\t%d\t%d\t%d\t%1023[^\t]", s->name, s->display,
                   &s->type, &s->start, &s->state, &s->deleted, s->path) == 7)
            count++;
    }
    if (f)
        fclose(f);
}

static void save(void)
{
    char path[4096];
    table_path(path, sizeof path);
    FILE *f = fopen(path, "w");
    for (int i = 0; f && i < count; i++)
        fprintf(f, "%s\t%s\t%d\t%d\t%d\t%d\t%s\n", table[i].name, table[i].display, table[i].type,
                table[i].start, table[i].state, table[i].deleted, table[i].path);
    if (f)
        fclose(f);
}

// Service names and display names ignore case, as on Windows.
static service *find(const char *name)
{
    for (int i = 0; i < count; i++)
        if (strcasecmp(table[i].name, name) == 0)
            return &table[i];
    return NULL;
}

static sc_handle *new_handle(const char *name)
{
    sc_handle *h = calloc(1, sizeof *h);
    h->magic = 0x5C3A;
    snprintf(h->name, sizeof h->name, "%s", name);
    return h;
}

// The service a handle names, from a fresh read of the table.
static service *lookup(sc_handle *h)
{
    if (!h || h->magic != 0x5C3A || !h->name[0]) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    load();
    service *s = find(h->name);
    if (!s)
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
    return s;
}

static void remove_service(service *s)
{
    *s = table[--count];
}

void *OpenSCManager(const char *machine, const char *database, int access)
{
    return new_handle("");
}

void *CreateService(sc_handle *scm, const char *name, const char *display, int access, int type,
                    int start, int errorControl, const char *path, const char *group, int *tagId,
                    const char *dependencies, const char *account, const char *password)
{
    if (!scm || scm->magic != 0x5C3A || scm->name[0]) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    load();
    service *old = find(name);
    if (old) {
        errno = old->deleted ? ERROR_SERVICE_MARKED_FOR_DELETE : ERROR_SERVICE_EXISTS;
        return NULL;
    }
    for (int i = 0; display && i < count; i++)
        if (strcasecmp(table[i].display, display) == 0 || strcasecmp(table[i].name, display) == 0) {
            errno = ERROR_DUPLICATE_SERVICE_NAME;
            return NULL;
        }
    if (count == MAXSVC)
        return NULL;
    service *s = &table[count++];
    snprintf(s->name, sizeof s->name, "%s", name);
    snprintf(s->display, sizeof s->display, "%s", display && *display ? display : name);
    snprintf(s->path, sizeof s->path, "%s", path);
    s->type = type;
    s->start = start;
    s->state = SERVICE_STOPPED;
    s->deleted = 0;
    save();
    return new_handle(name);
}

void *OpenService(sc_handle *scm, const char *name, int access)
{
    if (!scm || scm->magic != 0x5C3A) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    load();
    service *s = find(name);
    if (!s) {
        errno = ERROR_SERVICE_DOES_NOT_EXIST;
        return NULL;
    }
    return new_handle(s->name);
}

// Starting needs the binary (Windows path, backslashes taken as '/') to exist.
int StartService(sc_handle *h, int argc, const char *args)
{
    service *s = lookup(h);
    if (!s)
        return 0;
    if (s->deleted) {
        errno = ERROR_SERVICE_MARKED_FOR_DELETE;
        return 0;
    }
    if (s->state == SERVICE_RUNNING) {
        errno = ERROR_SERVICE_ALREADY_RUNNING;
        return 0;
    }
    char path[1024];
    snprintf(path, sizeof path, "%s", s->path);
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    FILE *f = fopen(path, "r");
    if (!f) {
        errno = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    fclose(f);
    s->state = SERVICE_RUNNING;
    save();
    return 1;
}

// Only SERVICE_CONTROL_STOP is known. A service marked for delete goes once it stops.
int ControlService(sc_handle *h, unsigned int control, service_status *status)
{
    service *s = lookup(h);
    if (!s)
        return 0;
    memset(status, 0, sizeof *status);
    status->type = s->type;
    status->state = s->state;
    if (control != SERVICE_CONTROL_STOP) {
        errno = ERROR_INVALID_SERVICE_CONTROL;
        return 0;
    }
    if (s->state != SERVICE_RUNNING) {
        errno = ERROR_SERVICE_NOT_ACTIVE;
        return 0;
    }
    status->state = s->state = SERVICE_STOPPED;
    if (s->deleted)
        remove_service(s);
    save();
    return 1;
}

// A stopped service goes at once; a running one is marked and goes when it stops.
int DeleteService(sc_handle *h)
{
    service *s = lookup(h);
    if (!s)
        return 0;
    if (s->deleted) {
        errno = ERROR_SERVICE_MARKED_FOR_DELETE;
        return 0;
    }
    if (s->state == SERVICE_RUNNING)
        s->deleted = 1;
    else
        remove_service(s);
    save();
    return 1;
}

int CloseServiceHandle(sc_handle *h)
{
    if (!h || h->magic != 0x5C3A) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    h->magic = 0;
    free(h);
    return 1;
}
