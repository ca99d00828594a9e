/*
 * Stand-in for Windows' user32.dll on X11 (see stub.h): the functions that 弹窗防火墙 calls,
 * working on the X server's windows. Top-level windows are the children of the root window, or
 * under a reparenting window manager the application windows that its frames hold.
 */
#include <pthread.h>
#include <string.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <X11/extensions/XTest.h>
#include "stub.h"

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { int x, y; } POINT;

#define WM_CLOSE 0x10
#define SWP_NOSIZE 0x1
#define SWP_NOMOVE 0x2
#define SWP_NOZORDER 0x4
#define HWND_TOPMOST (-1)
#define RDW_INVALIDATE 0x1
#define RDW_ALLCHILDREN 0x80

static Display *shared_display;
static XErrorHandler previous_handler;

/* Windows vanish at any moment; errors about them are ignored, any other goes on as before. */
static int ignore_vanished_windows(Display *display, XErrorEvent *error)
{
	if (error->error_code == BadWindow || error->error_code == BadDrawable)
		return 0;
	return previous_handler ? previous_handler(display, error) : 0;
}

static void open_shared_display(void)
{
	shared_display = XOpenDisplay(NULL);
	previous_handler = XSetErrorHandler(ignore_vanished_windows);
}

Display *stub_display(void)
{
	static pthread_once_t once = PTHREAD_ONCE_INIT;
	pthread_once(&once, open_shared_display);
	return shared_display;
}

UINT stub_register_message(Display *display, const char *name)
{
	return 0xC000 + (UINT)XInternAtom(display, name, False);
}

static void send_client_message(Display *display, HWND hwnd, Atom type, long l0, long l1, long l2, long l3)
{
	XEvent event;
	memset(&event, 0, sizeof event);
	event.xclient.type = ClientMessage;
	event.xclient.window = hwnd;
	event.xclient.message_type = type;
	event.xclient.format = 32;
	event.xclient.data.l[0] = l0;
	event.xclient.data.l[1] = l1;
	event.xclient.data.l[2] = l2;
	event.xclient.data.l[3] = l3;
	XSendEvent(display, hwnd, False, NoEventMask, &event);
	XFlush(display);
}

void stub_post(Display *display, HWND hwnd, UINT msg, long wParam, long lParam)
{
	send_client_message(display, hwnd, XInternAtom(display, "_SWF_PostMessageAtom", False), (long)hwnd, msg, wParam, lParam);
}

UINT RegisterWindowMessage(const char *name)
{
	return stub_register_message(stub_display(), name);
}

/* Copies text into a buffer of size bytes, cut without splitting a UTF-8 character. */
static int copy_text(const char *text, char *buffer, int size)
{
	int length = text ? (int)strlen(text) : 0;
	if (size <= 0)
		return 0;
	if (length > size - 1)
	{
		length = size - 1;
		while (length > 0 && ((unsigned char)text[length] & 0xC0) == 0x80)
			length--;
	}
	memcpy(buffer, text, length);
	buffer[length] = 0;
	return length;
}

/* Lists the children of a window, the topmost first; free the list with XFree. */
static Window *children_top_first(Display *display, HWND hwnd, unsigned int *count)
{
	Window root, parent, *children = NULL;
	unsigned int i;
	if (!XQueryTree(display, hwnd, &root, &parent, &children, count))
	{
		*count = 0;
		return NULL;
	}
	for (i = 0; i < *count / 2; i++)
	{
		Window top = children[*count - 1 - i];
		children[*count - 1 - i] = children[i];
		children[i] = top;
	}
	return children;
}

/* The first window at or below hwnd that has the property, 0 for none. */
static HWND find_with_property(Display *display, HWND hwnd, Atom property)
{
	Atom type = None;
	int format;
	unsigned long items, after;
	unsigned char *value = NULL;
	unsigned int count, i;
	Window *windows;
	HWND found = 0;
	if (XGetWindowProperty(display, hwnd, property, 0, 0, False, AnyPropertyType, &type, &format, &items, &after, &value) == Success && value)
		XFree(value);
	if (type != None)
		return hwnd;
	windows = children_top_first(display, hwnd, &count);
	for (i = 0; !found && i < count; i++)
		found = find_with_property(display, windows[i], property);
	if (windows)
		XFree(windows);
	return found;
}

HWND stub_application_window(Display *display, HWND hwnd)
{
	HWND found = find_with_property(display, hwnd, XInternAtom(display, "WM_STATE", False));
	return found ? found : hwnd;
}

BOOL EnumWindows(WNDENUMPROC callback, int lParam)
{
	Display *display = stub_display();
	unsigned int count, i;
	Window *windows = children_top_first(display, DefaultRootWindow(display), &count);
	for (i = 0; i < count; i++)
		if (!callback(stub_application_window(display, windows[i]), lParam))
			break;
	if (windows)
		XFree(windows);
	return TRUE;
}

static BOOL enum_descendants(Display *display, HWND hwnd, WNDENUMPROC callback, int lParam)
{
	unsigned int count, i;
	BOOL more = TRUE;
	Window *windows = children_top_first(display, hwnd, &count);
	for (i = 0; more && i < count; i++)
		more = callback(windows[i], lParam) && enum_descendants(display, windows[i], callback, lParam);
	if (windows)
		XFree(windows);
	return more;
}

BOOL EnumChildWindows(HWND hwnd, WNDENUMPROC callback, int lParam)
{
	enum_descendants(stub_display(), hwnd, callback, lParam);
	return TRUE;
}

int GetWindowText(HWND hwnd, char *buffer, int size)
{
	Display *display = stub_display();
	Atom type;
	int format, length = 0;
	unsigned long items, after;
	unsigned char *utf8 = NULL;
	XTextProperty name;
	char **list = NULL;
	int n;

	if (XGetWindowProperty(display, hwnd, XInternAtom(display, "_NET_WM_NAME", False), 0, 1024, False,
			XInternAtom(display, "UTF8_STRING", False), &type, &format, &items, &after, &utf8) == Success && utf8)
	{
		length = copy_text((char *)utf8, buffer, size);
		XFree(utf8);
		return length;
	}
	if (XGetWMName(display, hwnd, &name))
	{
		if (Xutf8TextPropertyToTextList(display, &name, &list, &n) >= Success && n > 0)
			length = copy_text(list[0], buffer, size);
		else
			length = copy_text((char *)name.value, buffer, size);
		if (list)
			XFreeStringList(list);
		XFree(name.value);
		return length;
	}
	return copy_text("", buffer, size);
}

UINT RealGetWindowClass(HWND hwnd, char *buffer, UINT size)
{
	XClassHint hint;
	int length;
	if (!XGetClassHint(stub_display(), hwnd, &hint))
		return copy_text("", buffer, size);
	length = copy_text(hint.res_class, buffer, size);
	XFree(hint.res_name);
	XFree(hint.res_class);
	return length;
}

BOOL IsWindowVisible(HWND hwnd)
{
	XWindowAttributes attributes;
	return XGetWindowAttributes(stub_display(), hwnd, &attributes) && attributes.map_state == IsViewable;
}

/* The window's drawable area in root coordinates (an X border lies outside it). */
int GetWindowRect(HWND hwnd, RECT *rect)
{
	Display *display = stub_display();
	XWindowAttributes attributes;
	Window child;
	int x, y;
	if (!XGetWindowAttributes(display, hwnd, &attributes)
			|| !XTranslateCoordinates(display, hwnd, attributes.root, 0, 0, &x, &y, &child))
		return FALSE;
	rect->left = x;
	rect->top = y;
	rect->right = x + attributes.width;
	rect->bottom = y + attributes.height;
	return TRUE;
}

BOOL SetWindowPos(HWND hwnd, int insertAfter, int x, int y, int cx, int cy, UINT flags)
{
	Display *display = stub_display();
	XWindowAttributes attributes;
	XWindowChanges changes;
	unsigned int mask = 0;
	if (!XGetWindowAttributes(display, hwnd, &attributes))
		return FALSE;
	if (!(flags & SWP_NOMOVE))
	{
		/* As in GetWindowRect, the drawable area goes there, an X border outside it. */
		changes.x = x - attributes.border_width;
		changes.y = y - attributes.border_width;
		mask |= CWX | CWY;
	}
	if (!(flags & SWP_NOSIZE) && cx > 0 && cy > 0)
	{
		changes.width = cx;
		changes.height = cy;
		mask |= CWWidth | CWHeight;
	}
	if (!(flags & SWP_NOZORDER) && insertAfter == HWND_TOPMOST)
	{
		changes.stack_mode = Above;
		mask |= CWStackMode;
	}
	XConfigureWindow(display, hwnd, mask, &changes);
	XSync(display, False);
	return TRUE;
}

HWND WindowFromPoint(POINT point)
{
	Display *display = stub_display();
	HWND found = DefaultRootWindow(display);
	unsigned int count, i;
	Window *windows = children_top_first(display, found, &count);
	for (i = 0; i < count; i++)
	{
		RECT rect;
		if (IsWindowVisible(windows[i]) && GetWindowRect(windows[i], &rect)
				&& point.x >= rect.left && point.x < rect.right && point.y >= rect.top && point.y < rect.bottom)
		{
			found = stub_application_window(display, windows[i]);
			break;
		}
	}
	if (windows)
		XFree(windows);
	return found;
}

HWND GetDesktopWindow(void)
{
	return DefaultRootWindow(stub_display());
}

BOOL GetCursorPos(POINT *point)
{
	Display *display = stub_display();
	Window root, child;
	int x, y;
	unsigned int mask;
	return XQueryPointer(display, DefaultRootWindow(display), &root, &child, &point->x, &point->y, &x, &y, &mask);
}

BOOL SetCursorPos(int x, int y)
{
	Display *display = stub_display();
	XWarpPointer(display, None, DefaultRootWindow(display), 0, 0, 0, 0, x, y);
	XFlush(display);
	return TRUE;
}

void mouse_event(UINT flags, int dx, int dy, UINT data, intptr_t extraInfo)
{
	/* MouseEventFlag: Move, then LeftDown, LeftUp, RightDown, RightUp, MiddleDown, MiddleUp. */
	static const unsigned int buttons[] = { 1, 1, 3, 3, 2, 2 };
	Display *display = stub_display();
	int i;
	if (flags & 0x1)
		XTestFakeRelativeMotionEvent(display, dx, dy, CurrentTime);
	for (i = 0; i < 6; i++)
		if (flags & (0x2 << i))
			XTestFakeButtonEvent(display, buttons[i], i % 2 == 0, CurrentTime);
	XFlush(display);
}

BOOL PostMessage(HWND hwnd, UINT msg, UINT wParam, UINT lParam)
{
	Display *display = stub_display();
	if (msg != WM_CLOSE)
		stub_post(display, hwnd, msg, wParam, lParam);
	else /* WM_CLOSE is the ICCCM request to close a window. */
		send_client_message(display, hwnd, XInternAtom(display, "WM_PROTOCOLS", False),
			XInternAtom(display, "WM_DELETE_WINDOW", False), CurrentTime, 0, 0);
	return TRUE;
}

/* Asks the window and, with RDW_ALLCHILDREN, its descendants to repaint themselves. */
static void clear_window(Display *display, HWND hwnd, BOOL children)
{
	XWindowAttributes attributes;
	unsigned int count, i;
	Window *windows;
	if (XGetWindowAttributes(display, hwnd, &attributes) && attributes.class == InputOutput)
		XClearArea(display, hwnd, 0, 0, 0, 0, True);
	if (!children)
		return;
	windows = children_top_first(display, hwnd, &count);
	for (i = 0; i < count; i++)
		clear_window(display, windows[i], TRUE);
	if (windows)
		XFree(windows);
}

BOOL InvalidateRect(HWND hwnd, const RECT *rect, BOOL erase)
{
	Display *display = stub_display();
	clear_window(display, hwnd, FALSE);
	XFlush(display);
	return TRUE;
}

BOOL UpdateWindow(HWND hwnd)
{
	XFlush(stub_display());
	return TRUE;
}

BOOL RedrawWindow(HWND hwnd, const RECT *rect, void *region, UINT flags)
{
	Display *display = stub_display();
	if (flags & RDW_INVALIDATE)
		clear_window(display, hwnd, (flags & RDW_ALLCHILDREN) != 0);
	XFlush(display);
	return TRUE;
}

/* libgdiplus, which Mono's System.Drawing uses: a graphics on an X drawable serves as the DC. */
int GdipCreateFromXDrawable_linux(Drawable drawable, Display *display, void **graphics);
int GdipDeleteGraphics(void *graphics);

/* A window DC paints over the window's children, where X clips a window's drawing by them: the
 * DC draws on a copy of the window, children included, that ReleaseDC puts back over them. One
 * window DC at a time, as the program uses them. */
static Pixmap dc_pixmap;
static GC dc_gc;

void *GetWindowDC(HWND hwnd)
{
	Display *display = stub_display();
	XWindowAttributes attributes;
	XGCValues values;
	void *graphics = NULL;
	if (!XGetWindowAttributes(display, hwnd, &attributes) || attributes.class != InputOutput)
		return NULL;
	values.subwindow_mode = IncludeInferiors;
	dc_gc = XCreateGC(display, hwnd, GCSubwindowMode, &values);
	dc_pixmap = XCreatePixmap(display, hwnd, attributes.width, attributes.height, attributes.depth);
	XCopyArea(display, hwnd, dc_pixmap, dc_gc, 0, 0, attributes.width, attributes.height, 0, 0);
	if (GdipCreateFromXDrawable_linux(dc_pixmap, display, &graphics) != 0)
	{
		XFreePixmap(display, dc_pixmap);
		XFreeGC(display, dc_gc);
		return NULL;
	}
	return graphics;
}

int ReleaseDC(HWND hwnd, void *dc)
{
	Display *display = stub_display();
	XWindowAttributes attributes;
	if (!dc)
		return FALSE;
	GdipDeleteGraphics(dc);
	if (XGetWindowAttributes(display, hwnd, &attributes))
		XCopyArea(display, dc_pixmap, hwnd, dc_gc, 0, 0, attributes.width, attributes.height, 0, 0);
	XFreePixmap(display, dc_pixmap);
	XFreeGC(display, dc_gc);
	XSync(display, False);
	return TRUE;
}
