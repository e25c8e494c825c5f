/* Stand-in for the Windows screen device context calls that 004's Helper.GetCurrentSystemDpi makes (user32 GetDC,
   ReleaseDC; gdi32 GetDeviceCaps): Windows' user32.dll and gdi32.dll are not here. The screen is the X display
   (libX11, loaded at run time): GetDC(NULL) opens it, GetDeviceCaps answers its pixels per inch from its size in
   pixels and millimetres, ReleaseDC closes it. Without a display GetDC answers NULL and GetDeviceCaps 0. */
#include <dlfcn.h>
#include <stddef.h>

#define LOGPIXELSX 88
#define LOGPIXELSY 90

typedef void *(*OpenDisplay)(const char *name);
typedef int (*CloseDisplay)(void *display);
typedef int (*DisplayMeasure)(void *display, int screen);
typedef int (*DefaultScreen)(void *display);

static void *x11(const char *name)
{
    static void *library;
    if (library == NULL)
        library = dlopen("libX11.so.6", RTLD_LAZY);
    return library != NULL ? dlsym(library, name) : NULL;
}

void *GetDC(void *window)
{
    OpenDisplay open = (OpenDisplay)x11("XOpenDisplay");
    return window == NULL && open != NULL ? open(NULL) : NULL;
}

int ReleaseDC(void *window, void *dc)
{
    CloseDisplay close = (CloseDisplay)x11("XCloseDisplay");
    if (dc == NULL || close == NULL)
        return 0;
    close(dc);
    return 1;
}

int GetDeviceCaps(void *dc, int index)
{
    if (dc == NULL || (index != LOGPIXELSX && index != LOGPIXELSY))
        return 0;
    int screen = ((DefaultScreen)x11("XDefaultScreen"))(dc);
    DisplayMeasure pixels = (DisplayMeasure)x11(index == LOGPIXELSX ? "XDisplayWidth" : "XDisplayHeight");
    DisplayMeasure millimetres = (DisplayMeasure)x11(index == LOGPIXELSX ? "XDisplayWidthMM" : "XDisplayHeightMM");
    int mm = millimetres(dc, screen);
    return mm > 0 ? (int)(pixels(dc, screen) * 25.4 / mm + 0.5) : 0;
}

/* kernel32 AttachConsole and FreeConsole, which 041's console migrator calls around its run: a process here always
   writes to the terminal it was started from, so attaching to the parent's console and freeing it both succeed. */
int AttachConsole(int processId)
{
    (void)processId;
    return 1;
}

int FreeConsole(void)
{
    return 1;
}
