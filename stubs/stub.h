/*
 * Stand-in for Windows (user32.dll, kernel32.dll and the GlobalHooks hook DLL) on X11, for
 * running 弹窗防火墙 under Mono on Linux. Not part of the program: it exports, under the names
 * and signatures that the program's DllImports use, only the functions that the program calls,
 * and does their work on the X server's windows. Shared declarations.
 */
#ifndef STUB_H
#define STUB_H

#include <stdint.h>
#include <X11/Xlib.h>

typedef int BOOL;
typedef unsigned int UINT;
typedef unsigned int DWORD;
typedef Window HWND;
typedef BOOL (*WNDENUMPROC)(HWND hwnd, intptr_t lParam);

#define TRUE 1
#define FALSE 0

/* The display that the functions called from the program's own threads share. */
Display *stub_display(void);

/* A registered message's id: 0xC000 plus the name's atom, the same on every connection. */
UINT stub_register_message(Display *display, const char *name);

/* The application window that a top-level window (a child of the root) stands for: itself when it
 * has WM_STATE, else the first window below it with WM_STATE (the client that a reparenting window
 * manager framed), else itself. */
HWND stub_application_window(Display *display, HWND hwnd);

/* Posts a message to a Windows Forms window (Mono's _SWF_PostMessageAtom client message). */
void stub_post(Display *display, HWND hwnd, UINT msg, long wParam, long lParam);

#endif
