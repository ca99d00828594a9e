/*
 * Stand-in for the native half of GlobalHooks (a Windows hook DLL) on X11 (see stub.h). Each
 * hook is a thread with its own connection that watches the X server and posts what it sees to
 * the destination window as registered messages, the names that GlobalHooks.cs registers:
 * - CBT: windows created, mapped (activated) and destroyed at the top level; wParam = window (for
 *   a mapped window, the application window that it stands for).
 * - MouseLL: pointer moves and left button releases; wParam, lParam = screen position.
 * StartHook again with another destination points a running hook at it.
 */
#include <poll.h>
#include <pthread.h>
#include <unistd.h>
#include "stub.h"

struct hook
{
	pthread_t thread;
	volatile int running;
	volatile HWND destination;
	void *(*watch)(void *);
};

static pthread_mutex_t hooks_lock = PTHREAD_MUTEX_INITIALIZER;

static BOOL start(struct hook *hook, HWND destination)
{
	pthread_mutex_lock(&hooks_lock);
	stub_display(); /* installs the error handler before the threads connect */
	hook->destination = destination;
	if (!hook->running)
	{
		hook->running = 1;
		if (pthread_create(&hook->thread, NULL, hook->watch, hook) != 0)
			hook->running = 0;
	}
	pthread_mutex_unlock(&hooks_lock);
	return hook->running;
}

static void stop(struct hook *hook)
{
	pthread_mutex_lock(&hooks_lock);
	if (hook->running)
	{
		hook->running = 0;
		pthread_join(hook->thread, NULL);
	}
	pthread_mutex_unlock(&hooks_lock);
}

static void *watch_windows(void *argument)
{
	struct hook *hook = argument;
	Display *display = XOpenDisplay(NULL);
	UINT create, activate, destroy;
	struct pollfd connection;
	XEvent event;

	if (!display)
		return NULL;
	create = stub_register_message(display, "GLOBALHOOKS_CBT_CREATEWINDOW");
	activate = stub_register_message(display, "GLOBALHOOKS_CBT_ACTIVATE");
	destroy = stub_register_message(display, "GLOBALHOOKS_CBT_DESTROYWINDOW");
	XSelectInput(display, DefaultRootWindow(display), SubstructureNotifyMask);
	connection.fd = ConnectionNumber(display);
	connection.events = POLLIN;
	while (hook->running)
	{
		while (XPending(display))
		{
			XNextEvent(display, &event);
			if (event.type == CreateNotify)
				stub_post(display, hook->destination, create, event.xcreatewindow.window, 0);
			else if (event.type == MapNotify)
				stub_post(display, hook->destination, activate, stub_application_window(display, event.xmap.window), 0);
			else if (event.type == DestroyNotify)
				stub_post(display, hook->destination, destroy, event.xdestroywindow.window, 0);
		}
		poll(&connection, 1, 20);
	}
	XCloseDisplay(display);
	return NULL;
}

static void *follow_pointer(void *argument)
{
	struct hook *hook = argument;
	Display *display = XOpenDisplay(NULL);
	UINT move, up;
	Window root, child;
	int x, y, lastX = -1, lastY = -1, windowX, windowY;
	unsigned int mask, lastMask = 0;

	if (!display)
		return NULL;
	move = stub_register_message(display, "GLOBALHOOKS_MOUSELL_MOUSEMOVE");
	up = stub_register_message(display, "GLOBALHOOKS_MOUSELL_LBUTTONUP");
	while (hook->running)
	{
		if (XQueryPointer(display, DefaultRootWindow(display), &root, &child, &x, &y, &windowX, &windowY, &mask))
		{
			if (x != lastX || y != lastY)
				stub_post(display, hook->destination, move, x, y);
			if ((lastMask & Button1Mask) && !(mask & Button1Mask))
				stub_post(display, hook->destination, up, x, y);
			lastX = x;
			lastY = y;
			lastMask = mask;
		}
		usleep(10000);
	}
	XCloseDisplay(display);
	return NULL;
}

/* The hooks by kind: 0 is CBT, 1 is MouseLL. */
static struct hook hooks[] = { { .watch = watch_windows }, { .watch = follow_pointer } };

BOOL StartHook(int kind, HWND destination)
{
	return start(&hooks[kind], destination);
}

void StopHook(int kind)
{
	stop(&hooks[kind]);
}
