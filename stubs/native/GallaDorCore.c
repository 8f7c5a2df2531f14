// Stand-in for the GallaDor runtime library (GallaDorCore.dll on Windows, libGallaDorCore.so on
// Linux) and the boards it reaches. The boards are listed in $STUB_HOST/galladorboards.txt. Each
// open board offers the registers the flash, ICAP, revision and temperature code uses:
//  - an AXI Quad SPI controller with an SPI NOR flash behind it (JEDEC ID, WREN, 64 KB erase,
//    page program, quad read, Micron extended address and flag status), or a BPI controller with
//    a parallel flash (Intel P30 command set, or the AMD set of S29GL-S / S29GL-P),
//  - a HWICAP at 0xEF000 (IDCODE readback; IPROG reboots the FPGA, after which the board is off
//    the bus until the host service disables and enables it: /run/GallaDor/offline/<serial>),
//  - plain registers (firmware revision at 20, ...), an FPGA temperature sensor, and on low-cost
//    USB boards the loader's image-type register 0x34 and its image download registers.
// The flash of each board is kept in $STUBS/run/boards/<serial>/flash.bin (erased = 0xFF), so
// what an upgrade wrote can be read back. GallaDor_UpdateDeviceInfo writes the DeviceInfo rows
// of /etc/GallaDor/DeviceInfo.db and /etc/JYUSB/DeviceInfo.db and the per-model configuration
// /etc/GallaDor/DeviceInfo/<vid>_<pid>.json. __test_only__ (the runtime's activation check)
// refuses every key. SQLite is the system's libsqlite3, opened privately (RTLD_LOCAL|RTLD_DEEPBIND)
// so that its symbols do not mix with the e_sqlite3 copy the program itself loads.
// LIBS: -ldl
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <fcntl.h>
#include <unistd.h>
#include <time.h>
#include <pthread.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <dlfcn.h>
#include <sqlite3.h>

#define ERR_PARAM (-10002)
#define ERR_NODEV (-10000)
#define ERR_OFFLINE (-10001)
#define ICAP_BASE 0xEF000u
#define MAXB 32
#define MAXREG 256

enum { FL_NONE, FL_SPI, FL_P30, FL_GLS, FL_GLP, FL_USB };

#define SQ(X) X(sqlite3_open) X(sqlite3_open_v2) X(sqlite3_exec) X(sqlite3_prepare_v2) X(sqlite3_bind_int) X(sqlite3_bind_int64) \
    X(sqlite3_bind_text) X(sqlite3_step) X(sqlite3_column_int64) X(sqlite3_column_text) X(sqlite3_finalize) X(sqlite3_last_insert_rowid) X(sqlite3_close)
#define SQ_PTR(f) static __typeof__(f) *p_##f;
SQ(SQ_PTR)

static int sq_load(void)
{
    static void *lib;
    if (!lib && !(lib = dlopen("libsqlite3.so.0", RTLD_NOW | RTLD_LOCAL | RTLD_DEEPBIND)))
        return -1;
#define SQ_SYM(f) if (!(p_##f = dlsym(lib, #f))) return -1;
    SQ(SQ_SYM)
    return 0;
}
#define sqlite3_open (*p_sqlite3_open)
#define sqlite3_open_v2 (*p_sqlite3_open_v2)
#define sqlite3_exec (*p_sqlite3_exec)
#define sqlite3_prepare_v2 (*p_sqlite3_prepare_v2)
#define sqlite3_bind_int (*p_sqlite3_bind_int)
#define sqlite3_bind_int64 (*p_sqlite3_bind_int64)
#define sqlite3_bind_text (*p_sqlite3_bind_text)
#define sqlite3_step (*p_sqlite3_step)
#define sqlite3_column_int64 (*p_sqlite3_column_int64)
#define sqlite3_column_text (*p_sqlite3_column_text)
#define sqlite3_finalize (*p_sqlite3_finalize)
#define sqlite3_last_insert_rowid (*p_sqlite3_last_insert_rowid)
#define sqlite3_close (*p_sqlite3_close)

typedef struct
{
    /* from the board list */
    char db[16], serial[64], alias[64], model[64], vendor[64], platform[16], fwrev[16], hwrev[16];
    char regpath[256], basepath[256], flashtype[32];
    unsigned vid, pid, slot, connected, flaship, tempbase, idcode, loader;
    int kind;
    unsigned char jedec[3];
    /* state */
    uint8_t *flash;
    size_t flashsize;
    int opens, excl, offline;
    unsigned regoff[MAXREG], regval[MAXREG];
    int nreg;
    /* AXI Quad SPI and the SPI flash */
    unsigned cr, ssr, txn, rxn, rxh;
    uint8_t tx[256], rx[256], cmd[300];
    unsigned cmdn, status, wel, wip, ear;
    /* BPI controller and the parallel flash */
    unsigned addr, mode, pend, count, unlock, erasearm, sector;
    /* HWICAP */
    unsigned wf[1024], nwf, rf[16], nrf, idpending;
    /* low-cost USB loader download */
    unsigned dladdr;
} board_t;

typedef struct
{
    board_t *b;
} handle_t;

static board_t boards[MAXB];
static int nboards = -1;
static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;

static void rundir(char *out, size_t n, const char *serial)
{
    const char *s = getenv("STUBS");
    if (s)
        snprintf(out, n, "%s/run/boards/%s", s, serial);
    else
        snprintf(out, n, "%s/../run/boards/%s", getenv("STUB_HOST") ? getenv("STUB_HOST") : "..", serial);
}

static void mkdirs(const char *path)
{
    char p[512];
    snprintf(p, sizeof p, "%s", path);
    for (char *c = p + 1; *c; c++)
        if (*c == '/')
        {
            *c = 0;
            mkdir(p, 0755);
            *c = '/';
        }
    mkdir(p, 0755);
}

static char *field(char **s)
{
    char *f = *s, *bar = strchr(f, '|');
    if (bar)
    {
        *bar = 0;
        *s = bar + 1;
    }
    else
        *s = f + strlen(f);
    return f;
}

/* One board per line: db|vid|pid|serial|alias|model|vendor|platform|slot|fwrev|hwrev|connected|
   regpath|basepath|flash|flaship|idcode|tempbase (numbers in hex; flash as in the file header). */
static void load(void)
{
    char path[512], line[2048];
    nboards = 0;
    if (getenv("STUB_HOST"))
        snprintf(path, sizeof path, "%s/galladorboards.txt", getenv("STUB_HOST"));
    else
        snprintf(path, sizeof path, "%s/host/galladorboards.txt", getenv("STUBS") ? getenv("STUBS") : ".");
    FILE *f = fopen(path, "r");
    if (!f)
        return;
    while (nboards < MAXB && fgets(line, sizeof line, f))
    {
        line[strcspn(line, "\r\n")] = 0;
        if (!line[0] || line[0] == '#')
            continue;
        board_t *b = &boards[nboards];
        memset(b, 0, sizeof *b);
        char *s = line, *fl;
        snprintf(b->db, sizeof b->db, "%s", field(&s));
        b->vid = strtoul(field(&s), 0, 16);
        b->pid = strtoul(field(&s), 0, 16);
        snprintf(b->serial, sizeof b->serial, "%s", field(&s));
        snprintf(b->alias, sizeof b->alias, "%s", field(&s));
        snprintf(b->model, sizeof b->model, "%s", field(&s));
        snprintf(b->vendor, sizeof b->vendor, "%s", field(&s));
        snprintf(b->platform, sizeof b->platform, "%s", field(&s));
        b->slot = strtoul(field(&s), 0, 10);
        snprintf(b->fwrev, sizeof b->fwrev, "%s", field(&s));
        snprintf(b->hwrev, sizeof b->hwrev, "%s", field(&s));
        b->connected = strtoul(field(&s), 0, 10);
        snprintf(b->regpath, sizeof b->regpath, "%s", field(&s));
        snprintf(b->basepath, sizeof b->basepath, "%s", field(&s));
        fl = field(&s);
        b->flaship = strtoul(field(&s), 0, 16);
        b->idcode = strtoul(field(&s), 0, 16);
        b->tempbase = strtoul(field(&s), 0, 16);
        /* flash: spi:<FlashType>:<JEDEC ID> | bpi:<FlashType>:p30|s29gls|s29glp | usb:loader|usb:app */
        char kind[8] = "", type[32] = "", chip[16] = "";
        sscanf(fl, "%7[^:]:%31[^:]:%15s", kind, type, chip);
        snprintf(b->flashtype, sizeof b->flashtype, "%s", type);
        if (!strcmp(kind, "spi"))
        {
            unsigned id = strtoul(chip, 0, 16);
            b->kind = FL_SPI;
            b->jedec[0] = id >> 16;
            b->jedec[1] = id >> 8;
            b->jedec[2] = id;
            b->flashsize = b->jedec[0] == 1 ? (b->jedec[2] == 0x18 && b->jedec[1] == 0x20 ? 16u << 20 : 32u << 20) : (size_t)1 << b->jedec[2];
        }
        else if (!strcmp(kind, "bpi"))
        {
            b->kind = !strcmp(chip, "p30") ? FL_P30 : !strcmp(chip, "s29gls") ? FL_GLS : FL_GLP;
            b->flashsize = 128u << 20;
        }
        else if (!strcmp(kind, "usb"))
        {
            b->kind = FL_USB;
            b->loader = !strcmp(type, "loader");
            b->flashsize = 1u << 20;
        }
        nboards++;
    }
    fclose(f);
}

/* A board whose FPGA was reloaded is off the bus until the host disables and enables it: a
   machine-wide marker /run/GallaDor/offline/<serial>, which the host service removes. */
static int offline_marker(board_t *b, int set)
{
    char p[160];
    snprintf(p, sizeof p, "/run/GallaDor/offline/%s", b->serial);
    if (set)
    {
        mkdirs("/run/GallaDor/offline");
        FILE *f = fopen(p, "w");
        if (f)
            fclose(f);
        return 1;
    }
    return access(p, F_OK) == 0;
}

/* Maps the board's flash file, creating it erased on first use. */
static int map_flash(board_t *b)
{
    char p[600];
    struct stat st;
    if (b->flash || !b->flashsize)
        return 0;
    rundir(p, sizeof p - 16, b->serial);
    mkdirs(p);
    strcat(p, "/flash.bin");
    int fd = open(p, O_RDWR | O_CREAT, 0644);
    if (fd < 0)
        return -1;
    if (fstat(fd, &st) == 0 && (size_t)st.st_size < b->flashsize)
    {
        static uint8_t ff[1 << 16];
        memset(ff, 0xFF, sizeof ff);
        lseek(fd, st.st_size, SEEK_SET);
        for (size_t n = st.st_size; n < b->flashsize; n += sizeof ff)
            if (write(fd, ff, sizeof ff) < 0)
                break;
    }
    b->flash = mmap(0, b->flashsize, PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
    close(fd);
    if (b->flash == MAP_FAILED)
    {
        b->flash = 0;
        return -1;
    }
    return 0;
}

static unsigned *plain(board_t *b, unsigned off)
{
    for (int i = 0; i < b->nreg; i++)
        if (b->regoff[i] == off)
            return &b->regval[i];
    if (b->nreg == MAXREG)
        return &b->regval[MAXREG - 1];
    b->regoff[b->nreg] = off;
    b->regval[b->nreg] = 0;
    return &b->regval[b->nreg++];
}

/* ---- SPI NOR flash ---- */

static int spi_addr4(unsigned c)
{
    return c == 0xDC || c == 0x34 || c == 0x6C;
}

static unsigned spi_address(board_t *b)
{
    int n = spi_addr4(b->cmd[0]) ? 4 : 3;
    unsigned a = 0;
    for (int i = 1; i <= n; i++)
        a = a << 8 | b->cmd[i];
    if (n == 3 && b->jedec[0] == 0x20)
        a |= b->ear << 24;
    return a % b->flashsize;
}

/* One byte clocked while the chip is selected; returns the byte the flash drives back. */
static uint8_t spi_xfer(board_t *b, uint8_t v)
{
    unsigned i = b->cmdn;
    if (i < sizeof b->cmd)
        b->cmd[b->cmdn++] = v;
    if (i == 0)
        return 0xFF;
    switch (b->cmd[0])
    {
    case 0x9F:
        return i <= 3 ? b->jedec[i - 1] : 0xFF;
    case 0x05:
        return (b->wip ? 1 : 0) | (b->wel ? 2 : 0);
    case 0x70:
        return b->wip ? 0 : 0x80;
    case 0xC8:
        return b->ear;
    case 0x03:
        return i >= 4 ? b->flash[(spi_address(b) + i - 4) % b->flashsize] : 0xFF;
    case 0x6B:
    case 0x6C:
        return i >= 9 ? b->flash[(spi_address(b) + i - 9) % b->flashsize] : 0xFF;
    }
    return 0xFF;
}

/* Chip select released: the command takes effect. */
static void spi_end(board_t *b)
{
    unsigned c = b->cmd[0], n = b->cmdn;
    if (n == 0)
        return;
    if (b->wip && c != 0x05 && c != 0x70)
        b->cmdn = 0;
    else if (c == 0x05 || c == 0x70)
    {
        if (b->wip)
            b->wip--;
    }
    else if (c == 0x06)
        b->wel = 1;
    else if (c == 0x04)
        b->wel = 0;
    else if (c == 0xC5 && b->wel && n >= 2)
    {
        b->ear = b->cmd[1] & 3;
        b->wel = 0;
    }
    else if ((c == 0xD8 || c == 0xDC) && b->wel)
    {
        unsigned a = spi_address(b) & ~0xFFFFu;
        memset(b->flash + a, 0xFF, 0x10000);
        b->wel = 0;
        b->wip = 3;
    }
    else if ((c == 0x32 || c == 0x34) && b->wel)
    {
        unsigned h = spi_addr4(c) ? 5 : 4, a = spi_address(b);
        for (unsigned i = h; i < n; i++)
            b->flash[(a & ~0xFFu) | ((a + i - h) & 0xFF)] &= b->cmd[i];
        b->wel = 0;
        b->wip = 2;
    }
    b->cmdn = 0;
}

static void qspi_shift(board_t *b)
{
    if ((b->cr & 6) != 6 || (b->cr & 0x100))
        return;
    for (unsigned i = 0; i < b->txn; i++)
    {
        uint8_t r = (b->ssr & 1) ? 0xFF : spi_xfer(b, b->tx[i]);
        if (b->rxn < 256)
            b->rx[(b->rxh + b->rxn++) % 256] = r;
    }
    b->txn = 0;
}

static int qspi_write(board_t *b, unsigned r, unsigned v)
{
    switch (r)
    {
    case 0x40:
        if (v == 0xA)
            b->cr = 0x180, b->ssr = 0xFFFFFFFF, b->txn = b->rxn = 0;
        break;
    case 0x60:
        if (v & 0x20)
            b->txn = 0;
        if (v & 0x40)
            b->rxn = 0;
        b->cr = v & ~0x60u;
        break;
    case 0x68:
        if (b->txn < 256)
            b->tx[b->txn++] = v;
        break;
    case 0x70:
        if ((b->ssr & 1) && !(v & 1))
            b->cmdn = 0;
        b->ssr = v;
        qspi_shift(b);
        if (v & 1)
            spi_end(b);
        return 0;
    default:
        *plain(b, b->flaship + r) = v;
        return 0;
    }
    qspi_shift(b);
    return 0;
}

static unsigned qspi_read(board_t *b, unsigned r)
{
    unsigned v;
    switch (r)
    {
    case 0x60:
        return b->cr;
    case 0x64:
        return (b->rxn == 0) | (b->rxn == 256) << 1 | (b->txn == 0) << 2 | (b->txn == 256) << 3;
    case 0x6C:
        if (!b->rxn)
            return 0;
        v = b->rx[b->rxh];
        b->rxh = (b->rxh + 1) % 256;
        b->rxn--;
        return v;
    case 0x70:
        return b->ssr;
    case 0x74:
        return b->txn ? b->txn - 1 : 0;
    case 0x78:
        return b->rxn;
    }
    return *plain(b, b->flaship + r);
}

/* ---- BPI controller and parallel flash (16-bit words, little-endian in the file) ---- */

enum { M_ARRAY, M_ID, M_STATUS, M_CFI, M_STATUS1 };
enum { P_NONE, P_60, P_20, P_40, P_BUFCNT, P_BUFDATA, P_BUFCONF };

static unsigned word_at(board_t *b, unsigned a)
{
    size_t o = ((size_t)a * 2) % b->flashsize;
    return b->flash[o] | b->flash[o + 1] << 8;
}

static void program_word(board_t *b, unsigned a, unsigned v)
{
    size_t o = ((size_t)a * 2) % b->flashsize;
    b->flash[o] &= v;
    b->flash[o + 1] &= v >> 8;
}

static void erase_block(board_t *b, unsigned a)
{
    size_t o = ((size_t)(a & ~0xFFFFu) * 2) % b->flashsize;
    memset(b->flash + o, 0xFF, 0x20000);
}

static void bpi_bus_write(board_t *b, unsigned v)
{
    unsigned a = b->addr, low = a & 0xFFF;
    if (b->pend == P_BUFCNT)
    {
        b->count = (v & 0xFFFF) + 1;
        b->pend = P_BUFDATA;
        return;
    }
    if (b->pend == P_BUFDATA)
    {
        program_word(b, a, v);
        if (--b->count == 0)
            b->pend = P_BUFCONF;
        return;
    }
    if (b->pend == P_BUFCONF)
    {
        b->pend = P_NONE;
        if ((b->kind == FL_P30 && v == 0xD0) || (b->kind != FL_P30 && v == 0x29))
            b->mode = b->kind == FL_P30 ? M_STATUS : M_ARRAY;
        return;
    }
    if (b->kind == FL_P30)
    {
        unsigned p = b->pend;
        b->pend = P_NONE;
        if (p == P_60)
            b->mode = M_STATUS;
        else if (p == P_20)
        {
            if (v == 0xD0)
                erase_block(b, a);
            b->mode = M_STATUS;
        }
        else if (p == P_40)
        {
            program_word(b, a, v);
            b->mode = M_STATUS;
        }
        else if (v == 0xFF)
            b->mode = M_ARRAY;
        else if (v == 0x90)
            b->mode = M_ID;
        else if (v == 0x70)
            b->mode = M_STATUS;
        else if (v == 0x98)
            b->mode = M_CFI;
        else if (v == 0x60)
            b->pend = P_60;
        else if (v == 0x20)
            b->pend = P_20;
        else if (v == 0x40 || v == 0x10)
            b->pend = P_40;
        else if (v == 0xE8)
            b->pend = P_BUFCNT, b->mode = M_STATUS;
        return;
    }
    /* AMD command set */
    if (b->unlock == 0 && low == 0x555 && v == 0xAA)
        b->unlock = 1;
    else if (b->unlock == 1 && low == 0x2AA && v == 0x55)
        b->unlock = 2;
    else if (b->unlock == 2)
    {
        b->unlock = 0;
        if (b->erasearm && v == 0x30)
            erase_block(b, a), b->mode = M_ARRAY;
        else if (v == 0x90)
            b->mode = M_ID;
        else if (v == 0x80)
        {
            b->erasearm = 1;
            return;
        }
        else if (v == 0x25)
            b->pend = P_BUFCNT, b->sector = a;
        else if (v == 0xF0)
            b->mode = M_ARRAY;
        b->erasearm = 0;
    }
    else
    {
        b->unlock = 0;
        b->erasearm = 0;
        if (v == 0xF0)
            b->mode = M_ARRAY;
        else if (v == 0x98 && low == 0x55)
            b->mode = M_CFI;
        else if (v == 0x70 && low == 0x555 && b->kind == FL_GLS)
            b->mode = M_STATUS1;
        else if (v == 0x71)
            b->mode = M_ARRAY;
    }
}

static unsigned bpi_bus_read(board_t *b)
{
    unsigned a = b->addr;
    switch (b->mode)
    {
    case M_STATUS:
        return 0x80;
    case M_STATUS1:
        b->mode = M_ARRAY;
        return 0x80;
    case M_ID:
        if (b->kind == FL_P30)
            return a == 0 ? 0x89 : a == 1 ? 0x8962 : 0;
        return a == 0 ? 0x0001 : a == 1 ? 0x227E : a == 0xE ? 0x2228 : a == 0xF ? 0x2201 : 0;
    case M_CFI:
        if (b->kind == FL_GLS)
            return a == 0 ? 0x0001 : a == 1 ? 0x227E : a == 0xE ? 0x2228 : a == 0xF ? 0x2201 : 0;
        return a == 0x10 ? 'Q' : a == 0x11 ? 'R' : a == 0x12 ? 'Y' : 0;
    }
    return word_at(b, a);
}

/* ---- HWICAP ---- */

static void icap_write(board_t *b, unsigned r, unsigned v)
{
    if (r == 0x100)
    {
        if (b->nwf < 1024)
            b->wf[b->nwf++] = v;
    }
    else if (r == 0x10C)
    {
        if (v & 8)
            b->nwf = b->nrf = b->idpending = 0;
        if (v & 1)
        {
            for (unsigned i = 0; i < b->nwf; i++)
            {
                if (b->wf[i] == 0x28018001)
                    b->idpending = 1;
                if (b->wf[i] == 0x30008001 && i + 1 < b->nwf && b->wf[i + 1] == 0x0F)
                {
                    b->offline = 1;
                    offline_marker(b, 1);
                }
            }
            b->nwf = 0;
        }
        if ((v & 2) && b->idpending && b->nrf < 16)
        {
            b->rf[b->nrf++] = b->idcode;
            b->idpending = 0;
        }
    }
    else
        *plain(b, ICAP_BASE + r) = v;
}

static unsigned icap_read(board_t *b, unsigned r)
{
    unsigned v;
    switch (r)
    {
    case 0x104:
        if (!b->nrf)
            return 0;
        v = b->rf[0];
        memmove(b->rf, b->rf + 1, --b->nrf * sizeof v);
        return v;
    case 0x10C:
        return 0;
    case 0x110:
        return 0x5;
    case 0x114:
        return 1024 - b->nwf;
    case 0x118:
        return b->nrf;
    }
    return *plain(b, ICAP_BASE + r);
}

/* ---- temperature: the host's own thermal zone, as the first FPGA sensor encodes it ---- */

static unsigned temp_raw(void)
{
    long milli = 45000;
    FILE *f = fopen("/sys/class/thermal/thermal_zone0/temp", "r");
    if (f)
    {
        if (fscanf(f, "%ld", &milli) != 1 || milli <= 0 || milli >= 150000)
            milli = 45000;
        fclose(f);
    }
    return (unsigned)((milli / 1000.0 + 273.15) * 4096 / 503.975) << 4;
}

/* ---- register dispatch ---- */

static int reg_write(board_t *b, unsigned off, unsigned v)
{
    if (b->offline)
        return ERR_OFFLINE;
    if (b->kind == FL_SPI && off >= b->flaship && off < b->flaship + 0x80 && !map_flash(b))
        return qspi_write(b, off - b->flaship, v);
    if (b->kind >= FL_P30 && b->kind <= FL_GLP && off >= b->flaship && off < b->flaship + 0x10 && !map_flash(b))
    {
        if (off - b->flaship == 4)
            b->addr = v;
        else if (off - b->flaship == 8)
            bpi_bus_write(b, v);
        return 0;
    }
    if (off >= ICAP_BASE && off < ICAP_BASE + 0x200)
    {
        icap_write(b, off - ICAP_BASE, v);
        return 0;
    }
    if (b->kind == FL_USB && b->loader && off >= 0x38 && off <= 0x40 && !map_flash(b))
    {
        if (off == 0x38)
        {
            memset(b->flash, 0xFF, b->flashsize);
            b->dladdr = 0;
        }
        else if (off == 0x3C)
            b->dladdr = v;
        else
        {
            if (b->dladdr + 4 <= b->flashsize)
                memcpy(b->flash + b->dladdr, &v, 4);
            b->dladdr += 4;
        }
        return 0;
    }
    *plain(b, off) = v;
    return 0;
}

static int reg_read(board_t *b, unsigned off, int *v)
{
    if (b->offline)
    {
        *v = -1;
        return ERR_OFFLINE;
    }
    if (b->kind == FL_SPI && off >= b->flaship && off < b->flaship + 0x80 && !map_flash(b))
        *v = qspi_read(b, off - b->flaship);
    else if (b->kind >= FL_P30 && b->kind <= FL_GLP && off >= b->flaship && off < b->flaship + 0x10 && !map_flash(b))
        *v = off - b->flaship == 12 ? bpi_bus_read(b) : off - b->flaship == 4 ? b->addr : 0;
    else if (off >= ICAP_BASE && off < ICAP_BASE + 0x200)
        *v = icap_read(b, off - ICAP_BASE);
    else if (b->tempbase && off == b->tempbase + 512)
        *v = temp_raw();
    else if (off == 20)
        *v = atoi(b->fwrev + (b->fwrev[0] == 'R'));
    else if (b->kind == FL_USB && off == 0x34)
        *v = b->loader ? 4964 : 1;
    else if (b->kind == FL_USB && b->loader && off == 0x40 && !map_flash(b))
    {
        *v = 0;
        if (b->dladdr + 4 <= b->flashsize)
            memcpy(v, b->flash + b->dladdr, 4);
        b->dladdr += 4;
    }
    else if (b->kind == FL_USB && b->loader && off == 0x3C)
        *v = b->dladdr;
    else
        *v = *plain(b, off);
    return 0;
}

/* ---- exported API ---- */

static void *open_board(int (*match)(board_t *, const void *), const void *key, int exclusive)
{
    handle_t *h = 0;
    pthread_mutex_lock(&mu);
    if (nboards < 0)
        load();
    for (int i = 0; i < nboards; i++)
    {
        board_t *b = &boards[i];
        if (!b->connected || !match(b, key))
            continue;
        b->offline = offline_marker(b, 0);
        if (b->offline || b->excl || (exclusive && b->opens))
            break;
        h = malloc(sizeof *h);
        h->b = b;
        b->opens++;
        b->excl = exclusive;
        break;
    }
    pthread_mutex_unlock(&mu);
    return h;
}

typedef struct
{
    unsigned vid, pid, slot;
    const char *alias;
} boardkey;

/* The alias the runtime knows a board by: its DeviceInfo row's ALIASNAME (the user may have
   renamed it), else the listed one. */
static void current_alias(board_t *b, char *out, size_t n)
{
    sqlite3 *db = 0;
    sqlite3_stmt *st;
    snprintf(out, n, "%s", b->alias);
    if (sq_load() || sqlite3_open_v2(strcmp(b->db, "JYUSB") ? "/etc/GallaDor/DeviceInfo.db" : "/etc/JYUSB/DeviceInfo.db", &db, SQLITE_OPEN_READONLY, 0) != SQLITE_OK)
    {
        if (db)
            sqlite3_close(db);
        return;
    }
    if (sqlite3_prepare_v2(db, "SELECT ALIASNAME FROM DeviceInfo WHERE VID = ? AND PID = ? AND SERIALNUMBER = ?", -1, &st, 0) == SQLITE_OK)
    {
        sqlite3_bind_int(st, 1, b->vid);
        sqlite3_bind_int(st, 2, b->pid);
        sqlite3_bind_text(st, 3, b->serial, -1, SQLITE_TRANSIENT);
        if (sqlite3_step(st) == SQLITE_ROW && sqlite3_column_text(st, 0))
            snprintf(out, n, "%s", (const char *)sqlite3_column_text(st, 0));
        sqlite3_finalize(st);
    }
    sqlite3_close(db);
}

static int match_alias(board_t *b, const void *k)
{
    const boardkey *key = k;
    char alias[64];
    if (b->vid != key->vid || b->pid != key->pid)
        return 0;
    if (!key->alias || !key->alias[0])
        return 1;
    current_alias(b, alias, sizeof alias);
    return !strcmp(alias, key->alias);
}

static int match_slot(board_t *b, const void *k)
{
    const boardkey *key = k;
    return b->vid == key->vid && b->pid == key->pid && b->slot == key->slot;
}

void *GallaDor_Init_WithAliasName(unsigned vid, unsigned pid, const char *alias)
{
    boardkey k = { vid, pid, 0, alias };
    return open_board(match_alias, &k, 0);
}

void *GallaDor_InitEx(unsigned vid, unsigned pid, const char *resource, int exclusive)
{
    boardkey k = { vid, pid, 0, resource };
    return open_board(match_alias, &k, exclusive != 0);
}

void *GallaDor_Init(unsigned vid, unsigned pid, unsigned slot)
{
    boardkey k = { vid, pid, slot, 0 };
    return open_board(match_slot, &k, 0);
}

int GallaDor_Close(handle_t *h)
{
    if (!h)
        return ERR_PARAM;
    pthread_mutex_lock(&mu);
    h->b->opens--;
    h->b->excl = 0;
    pthread_mutex_unlock(&mu);
    free(h);
    return 0;
}

int GallaDor_WriteReg(handle_t *h, unsigned off, unsigned v)
{
    if (!h)
        return ERR_PARAM;
    pthread_mutex_lock(&mu);
    int r = reg_write(h->b, off, v);
    pthread_mutex_unlock(&mu);
    return r;
}

int GallaDor_ReadReg(handle_t *h, unsigned off, int *v)
{
    if (!h || !v)
        return ERR_PARAM;
    pthread_mutex_lock(&mu);
    int r = reg_read(h->b, off, v);
    pthread_mutex_unlock(&mu);
    return r;
}

int GallaDor_BatchWriteReg(handle_t *h, const unsigned *offs, const unsigned *vals, int n)
{
    int r = 0;
    if (!h || !offs || !vals)
        return ERR_PARAM;
    pthread_mutex_lock(&mu);
    for (int i = 0; i < n && r == 0; i++)
        r = reg_write(h->b, offs[i], vals[i]);
    pthread_mutex_unlock(&mu);
    return r;
}

/* The runtime's activation check: no key is valid for the stand-in. */
int __test_only__(handle_t *h, const char *key)
{
    (void)h;
    (void)key;
    return -1;
}

/* ---- device database ---- */

static const char *cols_gallador =
    "CREATE TABLE IF NOT EXISTS DeviceInfo (ID integer primary key autoincrement not null, SERIALNUMBER varchar,"
    " PID integer, VID integer, SLOTNUMBER integer, CONNECTED integer, RENAMED integer, DEVICEBASEPATH varchar,"
    " REGISTRYCFGPATH varchar, CARDNUMBER integer, VENDOR varchar, MODEL varchar, ALIASNAME varchar,"
    " PLATFORMTYPE varchar, FWREV varchar, HWREV varchar, FRAMEWORKREV varchar, DRIVERSETVER varchar,"
    " PRODUCTIONDATE varchar, CREATETIME datetime, UPDATETIME datetime, DESCRIPTION varchar)";
static const char *cols_jyusb =
    "CREATE TABLE IF NOT EXISTS DeviceInfo (ID integer primary key autoincrement not null, SERIALNUMBER varchar,"
    " PID integer, VID integer, CARDNUMBER integer, CONNECTED integer, RENAMED integer, DEVICEBASEPATH varchar,"
    " REGISTRYCFGPATH varchar, VENDOR varchar, MODEL varchar, ALIASNAME varchar, FWREV varchar, HWREV varchar,"
    " DRIVERSETVER varchar, PRODUCTIONDATE varchar, CREATETIME datetime, UPDATETIME datetime, DESCRIPTION varchar)";

static void bind_text(sqlite3_stmt *st, int i, const char *s)
{
    sqlite3_bind_text(st, i, s, -1, SQLITE_TRANSIENT);
}

/* Per-model configuration the flash and temperature code read on Linux. */
static void write_model_config(board_t *b)
{
    char p[128];
    if (b->kind < FL_SPI || b->kind > FL_GLP)
        return;
    mkdirs("/etc/GallaDor/DeviceInfo");
    snprintf(p, sizeof p, "/etc/GallaDor/DeviceInfo/%04x_%04x.json", b->vid, b->pid);
    FILE *f = fopen(p, "w");
    if (!f)
        return;
    fprintf(f, "{\"FlashInfo\":{\"FlashType\":\"%s\",\"FlashIP_BaseAddr\":%u}", b->flashtype, b->flaship);
    if (b->tempbase)
        fprintf(f, ",\"FPGATemp_AXIBase\":%u", b->tempbase);
    fprintf(f, "}\n");
    fclose(f);
}

static int sync_db(const char *dir, const char *file, int jyusb)
{
    char path[256], now[40];
    sqlite3 *db;
    time_t t = time(0);
    strftime(now, sizeof now, "%Y-%m-%dT%H:%M:%S.0000000", localtime(&t));
    if (sq_load())
        return -1;
    mkdirs(dir);
    snprintf(path, sizeof path, "%s/%s", dir, file);
    if (sqlite3_open(path, &db) != SQLITE_OK)
        return -1;
    sqlite3_exec(db, jyusb ? cols_jyusb : cols_gallador, 0, 0, 0);
    sqlite3_exec(db, "BEGIN", 0, 0, 0);
    /* Rows of local boards no longer listed are kept, marked disconnected; the rows of remote DDA
       units belong to the DDA service (stubs/dda-unit). */
    sqlite3_exec(db, jyusb ? "UPDATE DeviceInfo SET CONNECTED = 0"
        : "UPDATE DeviceInfo SET CONNECTED = 0 WHERE REGISTRYCFGPATH LIKE 'SYSTEM%' OR PLATFORMTYPE NOT LIKE 'DDA%'", 0, 0, 0);
    for (int i = 0; i < nboards; i++)
    {
        board_t *b = &boards[i];
        sqlite3_stmt *st;
        if (strcmp(b->db, jyusb ? "JYUSB" : "GallaDor"))
            continue;
        if (!jyusb)
            write_model_config(b);
        long long id = -1;
        sqlite3_prepare_v2(db, "SELECT ID FROM DeviceInfo WHERE VID = ? AND PID = ? AND SERIALNUMBER = ?", -1, &st, 0);
        sqlite3_bind_int(st, 1, b->vid);
        sqlite3_bind_int(st, 2, b->pid);
        bind_text(st, 3, b->serial);
        if (sqlite3_step(st) == SQLITE_ROW)
        {
            id = sqlite3_column_int64(st, 0);
        }
        sqlite3_finalize(st);
        if (id < 0)
        {
            sqlite3_prepare_v2(db, jyusb
                ? "INSERT INTO DeviceInfo (SERIALNUMBER, PID, VID, CARDNUMBER, RENAMED, CREATETIME, ALIASNAME) VALUES (?, ?, ?, 0, 0, ?, ?)"
                : "INSERT INTO DeviceInfo (SERIALNUMBER, PID, VID, CARDNUMBER, RENAMED, CREATETIME, ALIASNAME, SLOTNUMBER) VALUES (?, ?, ?, 0, 0, ?, ?, 0)", -1, &st, 0);
            bind_text(st, 1, b->serial);
            sqlite3_bind_int(st, 2, b->pid);
            sqlite3_bind_int(st, 3, b->vid);
            bind_text(st, 4, now);
            bind_text(st, 5, b->alias);
            sqlite3_step(st);
            sqlite3_finalize(st);
            id = sqlite3_last_insert_rowid(db);
        }
        sqlite3_prepare_v2(db, jyusb
            ? "UPDATE DeviceInfo SET CONNECTED = ?, UPDATETIME = ?, DEVICEBASEPATH = ?, REGISTRYCFGPATH = ?, VENDOR = ?, MODEL = ?, FWREV = ?, HWREV = ?, ALIASNAME = CASE WHEN RENAMED THEN ALIASNAME ELSE ? END WHERE ID = ?"
            : "UPDATE DeviceInfo SET CONNECTED = ?, UPDATETIME = ?, DEVICEBASEPATH = ?, REGISTRYCFGPATH = ?, VENDOR = ?, MODEL = ?, FWREV = ?, HWREV = ?, ALIASNAME = CASE WHEN RENAMED THEN ALIASNAME ELSE ? END, SLOTNUMBER = ?, PLATFORMTYPE = ? WHERE ID = ?",
            -1, &st, 0);
        sqlite3_bind_int(st, 1, b->connected);
        bind_text(st, 2, now);
        bind_text(st, 3, b->basepath);
        bind_text(st, 4, b->regpath);
        bind_text(st, 5, b->vendor);
        bind_text(st, 6, b->model);
        bind_text(st, 7, b->fwrev);
        bind_text(st, 8, b->hwrev);
        bind_text(st, 9, b->alias);
        if (jyusb)
            sqlite3_bind_int64(st, 10, id);
        else
        {
            sqlite3_bind_int(st, 10, b->slot);
            bind_text(st, 11, b->platform);
            sqlite3_bind_int64(st, 12, id);
        }
        sqlite3_step(st);
        sqlite3_finalize(st);
    }
    sqlite3_exec(db, "COMMIT", 0, 0, 0);
    sqlite3_close(db);
    return 0;
}

/* Rescans the boards (the list is read again while no handle is open) and writes the row of
   every listed board; a renamed board keeps its alias. The stand-in rescans on every call, so
   force changes nothing. */
int GallaDor_UpdateDeviceInfo(int force)
{
    (void)force;
    pthread_mutex_lock(&mu);
    int open = 0;
    for (int i = 0; i < nboards; i++)
        open += boards[i].opens;
    if (nboards < 0 || !open)
    {
        for (int i = 0; i < nboards; i++)
            if (boards[i].flash)
                munmap(boards[i].flash, boards[i].flashsize);
        load();
    }
    int r = sync_db("/etc/GallaDor", "DeviceInfo.db", 0);
    if (r == 0)
        r = sync_db("/etc/JYUSB", "DeviceInfo.db", 1);
    pthread_mutex_unlock(&mu);
    return r;
}
