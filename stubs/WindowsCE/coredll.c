/* Stand-in for Windows CE's coredll.dll: the functions this project imports from it, doing their
 * work on this machine. Memory comes from the C heap; the power status is read from
 * /sys/class/power_supply; the shell has one taskbar window (class "HHTaskBar") whose state is
 * kept here; the screen is the device's 240 x 320 QVGA screen, which this machine does not have,
 * so a copy from it stays blank; the dial-up phonebook is the file RasBook.txt beside this
 * library, one "name<TAB>telephone<TAB>APN" line per entry, the file the Calib stand-in's
 * WanSetRasSetting writes. */
#define _GNU_SOURCE
#include <dirent.h>
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define LMEM_ZEROINIT 0x0040
#define ERROR_ALREADY_EXISTS 183
#define ERROR_INVALID_NAME 123
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define SM_CXSCREEN 0
#define SM_CYSCREEN 1
#define SM_CYCAPTION 4
#define SW_HIDE 0

typedef struct { int left, top, right, bottom; } RECT;

/* ---- Memory ---- */

void *LocalAlloc(int flags, int byteCount)
{
    return (flags & LMEM_ZEROINIT) ? calloc(1, byteCount) : malloc(byteCount);
}

void *LocalFree(void *hMem)
{
    free(hMem);
    return NULL;
}

/* ---- Power ---- */

typedef struct {
    unsigned char ACLineStatus, BatteryFlag, BatteryLifePercent, Reserved1;
    unsigned int BatteryLifeTime, BatteryFullLifeTime;
    unsigned char Reserved2, BackupBatteryFlag, BackupBatteryLifePercent, Reserved3;
    unsigned int BackupBatteryLifeTime, BackupBatteryFullLifeTime;
} SYSTEM_POWER_STATUS_EX;

/* Reads the first line of /sys/class/power_supply/<supply>/<name>; empty when there is none. */
static void read_supply(const char *supply, const char *name, char *value, size_t size)
{
    char path[512];
    FILE *file;
    snprintf(path, sizeof path, "/sys/class/power_supply/%s/%s", supply, name);
    value[0] = '\0';
    if ((file = fopen(path, "r")) == NULL)
        return;
    if (fgets(value, (int)size, file) != NULL)
        value[strcspn(value, "\n")] = '\0';
    fclose(file);
}

/* AC is online when a mains supply says so, or when there is no battery to run on. */
unsigned int GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX *status, int update)
{
    char type[32], value[32];
    int mains = 0, mainsOnline = 0, battery = -1, charging = 0;
    struct dirent *entry;
    DIR *dir = opendir("/sys/class/power_supply");

    while (dir != NULL && (entry = readdir(dir)) != NULL) {
        if (entry->d_name[0] == '.')
            continue;
        read_supply(entry->d_name, "type", type, sizeof type);
        if (strcmp(type, "Battery") == 0 && battery < 0) {
            read_supply(entry->d_name, "capacity", value, sizeof value);
            battery = value[0] ? atoi(value) : 255;
            read_supply(entry->d_name, "status", value, sizeof value);
            charging = strcmp(value, "Charging") == 0;
        } else if (strcmp(type, "Mains") == 0 || strcmp(type, "USB") == 0) {
            read_supply(entry->d_name, "online", value, sizeof value);
            mains = 1;
            mainsOnline |= atoi(value) == 1;
        }
    }
    if (dir != NULL)
        closedir(dir);

    memset(status, 0, sizeof *status);
    status->ACLineStatus = (mains ? mainsOnline : battery < 0 || charging) ? 1 : 0;
    if (battery < 0) {
        status->BatteryFlag = 128;             /* no battery */
        status->BatteryLifePercent = 255;      /* unknown */
    } else {
        status->BatteryLifePercent = (unsigned char)battery;
        status->BatteryFlag = (battery > 66 ? 1 : battery < 5 ? 4 : battery < 33 ? 2 : 0) | (charging ? 8 : 0);
    }
    status->BatteryLifeTime = status->BatteryFullLifeTime = 0xFFFFFFFF;
    status->BackupBatteryFlag = 128;
    status->BackupBatteryLifePercent = 255;
    status->BackupBatteryLifeTime = status->BackupBatteryFullLifeTime = 0xFFFFFFFF;
    return 1;
}

/* ---- Input panel ---- */

typedef struct {
    int cbSize, fdwFlags;
    RECT rcVisibleDesktop, rcSipRect;
    int dwImDataSize, pvImData;
} SIPINFO;

/* At first the panel is 80 pixels high at the foot of the screen, under the desktop. */
static SIPINFO sipInfo = { sizeof(SIPINFO), 0, { 0, 26, 240, 240 }, { 0, 240, 240, 320 }, 0, 0 };

int SipGetInfo(SIPINFO *info)
{
    if (info == NULL || info->cbSize != (int)sizeof(SIPINFO))
        return 0;
    *info = sipInfo;
    return 1;
}

int SipSetInfo(SIPINFO *info)
{
    if (info == NULL || info->cbSize != (int)sizeof(SIPINFO))
        return 0;
    sipInfo = *info;
    return 1;
}

/* ---- Screen ---- */

static int screenDC;

void *GetDC(void *hWnd)
{
    return &screenDC;
}

int ReleaseDC(void *hWnd, void *hDC)
{
    return hDC == &screenDC;
}

/* The source is the device screen, which this machine does not have: the destination is left
 * as it is. */
int BitBlt(void *hdcDest, int x, int y, int width, int height, void *hdcSrc, int xSrc, int ySrc, int rop)
{
    return hdcDest != NULL && hdcSrc == &screenDC;
}

int GetSystemMetrics(int index)
{
    switch (index) {
    case SM_CXSCREEN: return 240;
    case SM_CYSCREEN: return 320;
    case SM_CYCAPTION: return 26;
    default: return 0;
    }
}

/* ---- Shell windows ---- */

#define TASKBAR 1
static struct { int shown, enabled; RECT rect; } taskBar = { 1, 1, { 0, 0, 240, 26 } };
static void *capture;

void *SetCapture(void *hWnd)
{
    void *previous = capture;
    capture = hWnd;
    return previous;
}

void *GetCapture(void)
{
    return capture;
}

int FindWindow(const char *className, const char *windowName)
{
    return className != NULL && strcmp(className, "HHTaskBar") == 0 ? TASKBAR : 0;
}

/* Returns whether the window was shown before. */
int ShowWindow(int hWnd, int nCmdShow)
{
    int wasShown = taskBar.shown;
    if (hWnd != TASKBAR)
        return 0;
    taskBar.shown = nCmdShow != SW_HIDE;
    return wasShown;
}

/* Returns whether the window was disabled before. */
int EnableWindow(int hWnd, int enable)
{
    int wasDisabled = !taskBar.enabled;
    if (hWnd != TASKBAR)
        return 0;
    taskBar.enabled = enable != 0;
    return wasDisabled;
}

int MoveWindow(int hWnd, int x, int y, int width, int height, int repaint)
{
    if (hWnd != TASKBAR)
        return 0;
    taskBar.rect.left = x;
    taskBar.rect.top = y;
    taskBar.rect.right = x + width;
    taskBar.rect.bottom = y + height;
    return 1;
}

/* ---- Dial-up phonebook ---- */

static FILE *open_phonebook(const char *mode)
{
    char path[4096];
    Dl_info info;
    char *slash;
    if (dladdr((void *)open_phonebook, &info) == 0 || info.dli_fname == NULL)
        return NULL;
    snprintf(path, sizeof path - 16, "%s", info.dli_fname);
    slash = strrchr(path, '/');
    strcpy(slash != NULL ? slash + 1 : path, "RasBook.txt");
    return fopen(path, mode);
}

/* Whether a phonebook line holds the entry of this name. */
static int is_entry(const char *line, const char *name)
{
    size_t length = strlen(name);
    return strncmp(line, name, length) == 0 && (line[length] == '\t' || line[length] == '\n' || line[length] == '\0');
}

int RasValidateEntryName(void *phonebook, const char *entry)
{
    char line[1024];
    int found = 0;
    FILE *file;
    if (entry == NULL || entry[0] == '\0' || strchr(entry, '\t') != NULL)
        return ERROR_INVALID_NAME;
    if ((file = open_phonebook("r")) == NULL)
        return 0;
    while (!found && fgets(line, sizeof line, file) != NULL)
        found = is_entry(line, entry);
    fclose(file);
    return found ? ERROR_ALREADY_EXISTS : 0;
}

int RasDeleteEntry(void *phonebook, const char *entry)
{
    char line[1024], *kept = NULL;
    size_t keptLength = 0;
    int found = 0;
    FILE *file, *keptLines;
    if (entry == NULL || (file = open_phonebook("r")) == NULL)
        return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
    keptLines = open_memstream(&kept, &keptLength);
    while (fgets(line, sizeof line, file) != NULL) {
        if (is_entry(line, entry))
            found = 1;
        else
            fputs(line, keptLines);
    }
    fclose(file);
    fclose(keptLines);
    if (found && (file = open_phonebook("w")) != NULL) {
        fwrite(kept, 1, keptLength, file);
        fclose(file);
    }
    free(kept);
    return found ? 0 : ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
}
