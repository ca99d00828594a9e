/*
 * Stand-in for Windows' kernel32.dll on X11 (see stub.h), with user32's
 * GetWindowThreadProcessId: window to process, and process handles that are process ids.
 */
#include <errno.h>
#include <signal.h>
#include <X11/Xlibint.h>
#include <X11/Xatom.h>

/* Xlibint.h (for the display's resource mask) has a BOOL of its own, so stub.h stays out. */
typedef unsigned int DWORD;
typedef Window HWND;
Display *stub_display(void);

/* The pid comes from _NET_WM_PID (0 when the window has none); the result identifies the X
 * client that made the window, as Windows returns the creating thread: 0 for no such window. */
DWORD GetWindowThreadProcessId(HWND hwnd, DWORD *processId)
{
	Display *display = stub_display();
	XWindowAttributes attributes;
	Atom type;
	int format;
	unsigned long items, after;
	unsigned char *pid = NULL;

	*processId = 0;
	if (!XGetWindowAttributes(display, hwnd, &attributes))
		return 0;
	if (XGetWindowProperty(display, hwnd, XInternAtom(display, "_NET_WM_PID", False), 0, 1, False, XA_CARDINAL,
			&type, &format, &items, &after, &pid) == Success && pid)
	{
		if (items == 1)
			*processId = (DWORD)*(unsigned long *)pid;
		XFree(pid);
	}
	/* The client's resource id base, plus one so that the server's own windows are not 0. */
	return (DWORD)(hwnd & ~display->resource_mask) + 1;
}

intptr_t OpenProcess(int access, int inherit, DWORD processId)
{
	if (processId == 0 || (kill((pid_t)processId, 0) != 0 && errno != EPERM))
		return 0;
	return processId;
}

int TerminateProcess(intptr_t process, int exitCode)
{
	return process > 0 && kill((pid_t)process, SIGKILL) == 0;
}

int CloseHandle(intptr_t handle)
{
	return 1;
}
