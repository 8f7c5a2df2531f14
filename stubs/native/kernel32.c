// Stand-in for the Windows kernel32.dll entries the program calls: private profile (ini) files,
// the performance counter, LoadLibrary/GetProcAddress/FreeLibrary (dlopen/dlsym), named events
// and GetLastError. Strings are ANSI (UTF-8 here), as the C# imports declare no CharSet.
// LIBS: -ldl
#include <ctype.h>
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <time.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define MAXLINE 4096

// Windows paths: backslashes become '/'; for ini files a bare file name lies in the Windows
// folder.
static void host_path(const char *path, char *out, size_t n, int bare_in_windir)
{
    const char *windir = getenv("WINDIR");
    if (bare_in_windir && !strchr(path, '\\') && !strchr(path, '/') && windir)
        snprintf(out, n, "%s/%s", windir, path);
    else
        snprintf(out, n, "%s", path);
    for (char *p = out; *p; p++)
        if (*p == '\\')
            *p = '/';
}

static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        s++;
    char *e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = 0;
    return s;
}

// A "[name]" line gives its name in *sec and returns 1; a "key=value" line gives both and
// returns 2; other lines (blank, ';' comments) return 0. line is modified.
static int parse_line(char *line, char **sec, char **key, char **val)
{
    char *s = trim(line);
    if (*s == '[') {
        char *e = strchr(s, ']');
        if (!e)
            return 0;
        *e = 0;
        *sec = trim(s + 1);
        return 1;
    }
    char *eq = strchr(s, '=');
    if (*s == ';' || !eq)
        return 0;
    *eq = 0;
    *key = trim(s);
    *val = trim(eq + 1);
    return 2;
}

unsigned int GetPrivateProfileString(const char *section, const char *key, const char *def,
                                     char *buf, unsigned int size, const char *file)
{
    char path[MAXLINE], line[MAXLINE], *sec, *k, *v;
    char found[MAXLINE];
    int in = 0, hit = 0;
    host_path(file, path, sizeof path, 1);
    FILE *f = fopen(path, "r");
    while (f && !hit && fgets(line, sizeof line, f)) {
        int t = parse_line(line, &sec, &k, &v);
        if (t == 1)
            in = strcasecmp(sec, section) == 0;
        else if (t == 2 && in && strcasecmp(k, key) == 0) {
            size_t n = strlen(v);
            // Matching quotes around the value are dropped.
            if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0]) {
                v[n - 1] = 0;
                v++;
            }
            snprintf(found, sizeof found, "%s", v);
            hit = 1;
        }
    }
    if (f)
        fclose(f);
    if (!hit) {
        snprintf(found, sizeof found, "%s", def ? def : "");
        // The default loses its trailing blanks.
        char *e = found + strlen(found);
        while (e > found && isspace((unsigned char)e[-1]))
            *--e = 0;
        errno = ERROR_FILE_NOT_FOUND;
    }
    if (size == 0)
        return 0;
    size_t n = strlen(found);
    if (n > size - 1)
        n = size - 1;
    memcpy(buf, found, n);
    buf[n] = 0;
    return (unsigned int)n;
}

// Sets section/key to val, creating the file, section or key as needed. A null val deletes the
// key; a null key deletes the whole section.
int WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char path[MAXLINE], tmp[MAXLINE + 8], line[MAXLINE], copy[MAXLINE], *sec, *k, *v;
    int in = 0, done = 0, seen = 0;
    host_path(file, path, sizeof path, 1);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *f = fopen(path, "r"), *o = fopen(tmp, "w");
    if (!o) {
        if (f)
            fclose(f);
        return 0;
    }
    while (f && fgets(line, sizeof line, f)) {
        snprintf(copy, sizeof copy, "%s", line);
        int t = parse_line(copy, &sec, &k, &v);
        if (t == 1) {
            // Leaving the section without meeting the key: add it at the section's end.
            if (in && !done && key && val) {
                fprintf(o, "%s=%s\n", key, val);
                done = 1;
            }
            in = strcasecmp(sec, section) == 0;
            seen |= in;
        }
        if (in && !key)
            continue;
        if (in && t == 2 && strcasecmp(k, key) == 0) {
            if (val && !done)
                fprintf(o, "%s=%s\n", k, val);
            done = 1;
            continue;
        }
        fputs(line, o);
        if (line[strlen(line) - 1] != '\n')
            fputc('\n', o);
    }
    if (key && val && !done) {
        if (!seen)
            fprintf(o, "[%s]\n", section);
        fprintf(o, "%s=%s\n", key, val);
    }
    if (f)
        fclose(f);
    fclose(o);
    return rename(tmp, path) == 0;
}

int QueryPerformanceFrequency(long long *freq)
{
    *freq = 1000000000LL;
    return 1;
}

int QueryPerformanceCounter(long long *count)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    *count = ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

// "dir\Name.dll" loads dir/libName.so, else libName.so from LD_LIBRARY_PATH.
void *LoadLibrary(const char *name)
{
    char path[MAXLINE], so[MAXLINE];
    host_path(name, path, sizeof path, 0);
    void *h = dlopen(path, RTLD_NOW);
    if (h)
        return h;
    char *base = strrchr(path, '/');
    char *file = base ? base + 1 : path;
    size_t n = strlen(file);
    if (n > 4 && strcasecmp(file + n - 4, ".dll") == 0)
        file[n - 4] = 0;
    snprintf(so, sizeof so, "%.*slib%s.so", base ? (int)(file - path) : 0, path, file);
    h = dlopen(so, RTLD_NOW);
    if (!h && base) {
        snprintf(so, sizeof so, "lib%s.so", file);
        h = dlopen(so, RTLD_NOW);
    }
    if (!h)
        errno = ERROR_FILE_NOT_FOUND;
    return h;
}

void *GetProcAddress(void *module, const char *name)
{
    return dlsym(module, name);
}

int FreeLibrary(void *module)
{
    return dlclose(module) == 0;
}

// Named events are files under $STUBS/run/events holding "0" or "1" (signalled), so another
// process can see the signal. A handle is the malloc'd path of its file.
static char *event_path(const char *name)
{
    const char *stubs = getenv("STUBS");
    char *p = malloc(MAXLINE);
    snprintf(p, MAXLINE, "%s/run/events", stubs ? stubs : ".");
    size_t n = strlen(p);
    snprintf(p + n, MAXLINE - n, "/%s", name);
    for (char *c = p + n + 1; *c; c++)
        if (*c == '\\' || *c == '/')
            *c = '_';
    return p;
}

static int event_write(const char *path, int state)
{
    FILE *f = fopen(path, "w");
    if (!f)
        return 0;
    fputs(state ? "1" : "0", f);
    fclose(f);
    return 1;
}

// Only named events are made; an existing event is opened as it is.
void *CreateEvent(void *attributes, int manualReset, int initialState, const char *name)
{
    if (!name)
        return NULL;
    char *p = event_path(name);
    *strrchr(p, '/') = 0;
    mkdir(p, 0777);
    p[strlen(p)] = '/';
    FILE *f = fopen(p, "r");
    if (f)
        fclose(f);
    else if (!event_write(p, initialState)) {
        free(p);
        return NULL;
    }
    return p;
}

void *OpenEvent(unsigned int access, int inherit, const char *name)
{
    char *p = event_path(name);
    FILE *f = fopen(p, "r");
    if (!f) {
        free(p);
        errno = ERROR_FILE_NOT_FOUND;
        return NULL;
    }
    fclose(f);
    return p;
}

int SetEvent(void *event)
{
    if (!event) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return event_write(event, 1);
}

int CloseHandle(void *handle)
{
    free(handle);
    return 1;
}

// The stand-ins keep the calling thread's last error in errno.
int GetLastError(void)
{
    return errno;
}
