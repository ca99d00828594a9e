/*
 * Declares P/Invoke bindings into user32, kernel32, psapi, shell32 and ntdll as static members of
 * one class, alongside window-message numbers, a mouse-event flag enum, an enumeration callback
 * delegate and two sequential-layout structs for marshaling. The only managed logic is a two-step
 * chain: GetAppRunPathFromHandle turns a window handle into its process id, opens that process,
 * reads its executable path and closes the handle; GetSmallIconFromHandle passes that path to
 * ExtractIconEx and returns a managed copy of the small icon before destroying both native icons.
 * The constants are public static fields rather than const, so any caller can reassign them and
 * every later reader sees the new value. OpenProcess and CloseHandle are each declared twice, and
 * C# overload resolution picks IntPtr-handle or int-handle bindings from the argument types.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;


namespace Win32API
{
    /// <summary>
    /// Every member is static, so callers use it by type name; no state lives in instances.
    /// </summary>
    public class Win32
    {

        #region 模块dll
        /// <summary>
        /// Returns true only when the window and every parent carry the visible style; a window
        /// covered by others still counts as visible.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hwnd);
        /// <summary>
        /// No CharSet is set, so the ANSI entry point is bound; nMaxCount should be the buffer's
        /// capacity, and the result is the number of characters copied, 0 on failure.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetClassName(IntPtr hwnd,[MarshalAs(UnmanagedType.LPStr)] StringBuilder buf, int nMaxCount);
        /// <summary>
        /// Fills rc in screen coordinates; the return is nonzero on success, so rc is only
        /// meaningful after a nonzero result.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowRect(IntPtr hwnd, ref RECT rc);

        /// <summary>
        /// Passing IntPtr.Zero for both prect and hrgnUpdate targets the whole client area; flags
        /// are the raw RDW_ bit values.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool RedrawWindow(IntPtr hWnd,IntPtr prect,IntPtr hrgnUpdate,uint flags);

        /// <summary>
        /// IntPtr.Zero for lpRect invalidates the whole client area; bErase true makes the next
        /// paint erase the background first.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.None, ExactSpelling = false)]
        public static extern bool InvalidateRect(IntPtr hWnd, IntPtr lpRect, bool bErase);

        /// <summary>
        /// size is the maximum characters including the terminating null; a return of 0 means no
        /// title or failure.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder title, int size);

        /// <summary>
        /// Unlike GetClassName, this reports the window's type, so a superclassed standard control
        /// yields the base control's name.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint RealGetWindowClass(IntPtr hWnd, StringBuilder pszType, uint cchType);

        [DllImport("user32")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// System.Drawing.Point is two 32-bit ints in X, Y order, so it marshals by value exactly
        /// like a native POINT; returns zero when no window contains the point.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(Point Point);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// A DC obtained here must be handed back through ReleaseDC with the same hWnd.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, int flags);

        /// <summary>
        /// Returns 1 when the DC was released, 0 otherwise.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern bool UpdateWindow(IntPtr hWnd);

        /// <summary>
        /// The DC spans the whole window including title bar and borders, unlike a client DC;
        /// release it with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hwnd);



        /// <summary>
        /// Writes the owning process id into lpdwProcessId and returns the thread id; an invalid
        /// window returns 0 and leaves the process id unchanged.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern UInt32 GetWindowThreadProcessId(IntPtr hWnd, ref UInt32 lpdwProcessId);

        /// <summary>
        /// Returns IntPtr.Zero when access is refused or the id is unknown; a nonzero handle must
        /// be closed with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr OpenProcess(int fdwAccess, int fInherit, UInt32 IDProcess);

        /// <summary>
        /// The handle must have been opened with terminate access; the process stops with uExitCode
        /// as its exit code.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool TerminateProcess(IntPtr hProcess, int uExitCode);

        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Reads module paths of the calling process; IntPtr.Zero for hModule gives the path of the
        /// current executable.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UInt32 GetModuleFileName(IntPtr hModule, [Out] StringBuilder lpszFileName, int nSize);

        /// <summary>
        /// The other-process variant, reached only through GetAppRunPathFromHandle; IntPtr.Zero for
        /// hModule selects the target's main executable.
        /// </summary>
        [DllImport("psapi.dll")]
        private static extern UInt32 GetModuleFileNameEx(IntPtr hProcess, IntPtr hModule, [Out] StringBuilder lpszFileName, int nSize);

        /// <summary>
        /// With index 0 and nIcons 1 it extracts the first icon in both sizes; each nonzero handle
        /// it writes must later go to DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll", SetLastError = true)]
        public static extern IntPtr ExtractIconEx(string fileName, int index, ref IntPtr hIconLarge, ref IntPtr hIconSmall, uint nIcons);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Queues the message and returns without waiting; wParam and lParam are declared as 32-bit
        /// uint here.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hwnd, uint msg, uint wParam, uint lParam);


        #endregion


        #region 窗口消息
        
        /// <summary>
        /// Message numbers match the Windows headers; because they are static fields, not const,
        /// they cannot appear as switch case labels.
        /// </summary>
        public static uint WM_NULL =0x00;
        public static uint WM_CREATE =0x01;
        public static uint WM_DESTROY =0x02;
        public static uint WM_MOVE =0x03;
        public static uint WM_SIZE =0x05;
        
        
        /// <summary>
        /// The WA_ values below arrive in the low word of wParam, e.g. wParam 0x00000002 means
        /// WA_CLICKACTIVE.
        /// </summary>
        public static uint WM_ACTIVATE =0x06;
        /*
         *  WM_ACTIVATE state values
         */
        public static uint     WA_INACTIVE     = 0;
        public static uint     WA_ACTIVE       = 1;
        public static uint     WA_CLICKACTIVE  = 2;
        
        
        public static uint WM_SETFOCUS =0x07;
        public static uint WM_KILLFOCUS =0x08;
        public static uint WM_ENABLE =0x0A;
        public static uint WM_SETREDRAW =0x0B;
        public static uint WM_SETTEXT =0x0C;
        public static uint WM_GETTEXT =0x0D;
        public static uint WM_GETTEXTLENGTH =0x0E;
        public static uint WM_PAINT =0x0F;
        public static uint WM_CLOSE =0x10;
        
        
        public static uint WM_QUERYENDSESSION =0x11;
        public static uint WM_QUERYOPEN =0x13;
        public static uint WM_ENDSESSION =0x16;
        public static uint WM_QUIT =0x12;
        public static uint WM_ERASEBKGND =0x14;
        public static uint WM_SYSCOLORCHANGE =0x15;
        public static uint WM_SHOWWINDOW =0x18;
        public static uint WM_WININICHANGE =0x1A;
        /// <summary>
        /// Static initializers run in textual order, so this alias reads 0x1A only because
        /// WM_WININICHANGE is declared above it; moving it higher would yield 0.
        /// </summary>
        public static uint WM_SETTINGCHANGE = WM_WININICHANGE;
        public static uint WM_DEVMODECHANGE =0x1B;
        public static uint WM_ACTIVATEAPP =0x1C;
        public static uint WM_FONTCHANGE =0x1D;
        public static uint WM_TIMECHANGE =0x1E;
        public static uint WM_CANCELMODE =0x1F;
        public static uint WM_SETCURSOR =0x20;
        public static uint WM_MOUSEACTIVATE =0x21;
        public static uint WM_CHILDACTIVATE =0x22;
        public static uint WM_QUEUESYNC =0x23;
        public static uint WM_GETMINMAXINFO =0x24;
        
        
        public static uint WM_PAINTICON =0x26;
        public static uint WM_ICONERASEBKGND =0x27;
        public static uint WM_NEXTDLGCTL =0x28;
        public static uint WM_SPOOLERSTATUS =0x2A;
        public static uint WM_DRAWITEM =0x2B;
        public static uint WM_MEASUREITEM =0x2C;
        public static uint WM_DELETEITEM =0x2D;
        public static uint WM_VKEYTOITEM =0x2E;
        public static uint WM_CHARTOITEM =0x2F;
        public static uint WM_SETFONT =0x30;
        public static uint WM_GETFONT =0x31;
        public static uint WM_SETHOTKEY =0x32;
        public static uint WM_GETHOTKEY =0x33;
        
        
        public static uint WM_QUERYDRAGICON =0x37;
        
        
        public static uint WM_COMPAREITEM =0x39;
        public static uint WM_GETOBJECT =0x3D;
        
        
        public static uint WM_COMPACTING =0x41;
        public static uint WM_COMMNOTIFY =0x44;  /* no longer suported */
        public static uint WM_WINDOWPOSCHANGING =0x46;
        public static uint WM_WINDOWPOSCHANGED =0x47;
        
        /// <summary>
        /// The PWR_ values below are wParam codes for WM_POWER.
        /// </summary>
        public static uint WM_POWER =0x48;
        /*
         * wParam for WM_POWER window message and DRV_POWER driver notification
         */
        public static uint PWR_OK           =1;
        /// <summary>
        /// Typed int because -1 has no uint form, so comparing it with a uint wParam needs a cast.
        /// </summary>
        public static int PWR_FAIL         =(-1);
        public static uint PWR_SUSPENDREQUEST =1;
        public static uint PWR_SUSPENDRESUME  =2;
        public static uint PWR_CRITICALRESUME =3;
        
        
        public static uint WM_COPYDATA =0x4A;
        public static uint WM_CANCELJOURNAL =0x4B;
        
        
        public static uint WM_NOTIFY =0x4E;
        
        
        public static uint WM_INPUTLANGCHANGEREQUEST =0x50;
        public static uint WM_INPUTLANGCHANGE =0x51;
        public static uint WM_TCARD =0x52;
        public static uint WM_HELP =0x53;
        public static uint WM_USERCHANGED =0x54;
        public static uint WM_NOTIFYFORMAT =0x55;
        
        
        /// <summary>
        /// NFR_ values are replies to WM_NOTIFYFORMAT, while NF_QUERY and NF_REQUERY are the
        /// commands carried in its lParam.
        /// </summary>
        public static uint NFR_ANSI             =1;
        public static uint NFR_UNICODE          =2;
        public static uint NF_QUERY             =3;
        public static uint NF_REQUERY           =4;
        
        
        public static uint WM_CONTEXTMENU =0x7B;
        public static uint WM_STYLECHANGING =0x7C;
        public static uint WM_STYLECHANGED =0x7D;
        public static uint WM_DISPLAYCHANGE =0x7E;
        public static uint WM_GETICON =0x7F;
        public static uint WM_SETICON =0x80;
        public static uint WM_NCCREATE =0x81;
        public static uint WM_NCDESTROY =0x82;
        public static uint WM_NCCALCSIZE =0x83;
        public static uint WM_NCHITTEST =0x84;
        public static uint WM_NCPAINT =0x85;
        public static uint WM_NCACTIVATE =0x86;
        public static uint WM_GETDLGCODE =0x87;
        public static uint WM_SYNCPAINT =0x88;
        public static uint WM_NCMOUSEMOVE =0xA0;
        public static uint WM_NCLBUTTONDOWN =0xA1;
        public static uint WM_NCLBUTTONUP =0xA2;
        public static uint WM_NCLBUTTONDBLCLK =0xA3;
        public static uint WM_NCRBUTTONDOWN =0xA4;
        public static uint WM_NCRBUTTONUP =0xA5;
        public static uint WM_NCRBUTTONDBLCLK =0xA6;
        public static uint WM_NCMBUTTONDOWN =0xA7;
        public static uint WM_NCMBUTTONUP =0xA8;
        public static uint WM_NCMBUTTONDBLCLK =0xA9;
        
        
        public static uint WM_NCXBUTTONDOWN =0xAB;
        public static uint WM_NCXBUTTONUP =0xAC;
        public static uint WM_NCXBUTTONDBLCLK =0xAD;
        
        
        public static uint WM_INPUT_DEVICE_CHANGE =0xFE;
        public static uint WM_INPUT =0xFF;

  
        /* Keyboard messages */
        public static uint WM_KEYFIRST = 0x0100;
        /// <summary>
        /// WM_KEYFIRST through WM_KEYLAST bound the keyboard messages, 0x0100 to 0x0109 inclusive,
        /// for range tests.
        /// </summary>
        public static uint WM_KEYDOWN = 0x0100;
        public static uint WM_KEYUP = 0x0101;
        public static uint WM_CHAR = 0x0102;
        public static uint WM_DEADCHAR = 0x0103;
        public static uint WM_SYSKEYDOWN = 0x0104;
        public static uint WM_SYSKEYUP = 0x0105;
        public static uint WM_SYSCHAR = 0x0106;
        public static uint WM_SYSDEADCHAR = 0x0107;
        public static uint WM_UNICHAR = 0x0109;
        public static uint WM_KEYLAST = 0x0109;
        /// <summary>
        /// Sent as wParam of WM_UNICHAR to ask whether a window accepts that message.
        /// </summary>
        public static uint UNICODE_NOCHAR = 0xFFFF;

        /// <summary>
        /// WM_IME_KEYLAST shares 0x010F with WM_IME_COMPOSITION, closing the IME key range.
        /// </summary>
        public static uint WM_IME_STARTCOMPOSITION = 0x010D;
        public static uint WM_IME_ENDCOMPOSITION = 0x010E;
        public static uint WM_IME_COMPOSITION = 0x010F;
        public static uint WM_IME_KEYLAST = 0x010F;

        public static uint WM_INITDIALOG = 0x0110;
        /// <summary>
        /// The low word of wParam holds the command or control id and the high word the
        /// notification code.
        /// </summary>
        public static uint WM_COMMAND = 0x0111;
        public static uint WM_SYSCOMMAND = 0x0112;
        public static uint WM_TIMER = 0x0113;
        public static uint WM_HSCROLL = 0x0114;
        public static uint WM_VSCROLL = 0x0115;
        public static uint WM_INITMENU = 0x0116;
        public static uint WM_INITMENUPOPUP = 0x0117;
        public static uint WM_MENUSELECT = 0x011F;
        public static uint WM_MENUCHAR = 0x0120;
        public static uint WM_ENTERIDLE = 0x0121;
        public static uint WM_MENURBUTTONUP = 0x0122;
        public static uint WM_MENUDRAG = 0x0123;
        public static uint WM_MENUGETOBJECT = 0x0124;
        public static uint WM_UNINITMENUPOPUP = 0x0125;
        public static uint WM_MENUCOMMAND = 0x0126;

        /// <summary>
        /// wParam packs an UIS_ action in its low word and UISF_ flags in its high word, e.g.
        /// UIS_CLEAR with UISF_HIDEFOCUS is 0x00010002.
        /// </summary>
        public static uint WM_CHANGEUISTATE = 0x0127;
        public static uint WM_UPDATEUISTATE = 0x0128;
        public static uint WM_QUERYUISTATE = 0x0129;

        /*
         * LOWORD(wParam) values in WM_*UISTATE*
         */
        public static uint UIS_SET = 1;
        public static uint UIS_CLEAR = 2;
        public static uint UIS_INITIALIZE = 3;

        /*
         * HIWORD(wParam) values in WM_*UISTATE*
         */
        public static uint UISF_HIDEFOCUS = (0x1);
        public static uint UISF_HIDEACCEL = (0x2);
        public static uint UISF_ACTIVE = (0x4);

        /* Control color messages */
        public static uint WM_CTLCOLORMSGBOX = 0x0132;
        /// <summary>
        /// For the WM_CTLCOLOR messages wParam is the control's device context and lParam its
        /// window handle.
        /// </summary>
        public static uint WM_CTLCOLOREDIT = 0x0133;
        public static uint WM_CTLCOLORLISTBOX = 0x0134;
        public static uint WM_CTLCOLORBTN = 0x0135;
        public static uint WM_CTLCOLORDLG = 0x0136;
        public static uint WM_CTLCOLORSCROLLBAR = 0x0137;
        public static uint WM_CTLCOLORSTATIC = 0x0138;
        /// <summary>
        /// A menu-window message, not a control-colour message; it asks a menu window for its menu
        /// handle.
        /// </summary>
        public static uint MN_GETHMENU = 0x01E1;


        /* Mouse messages */
        public static uint WM_MOUSEFIRST = 0x0200;
        /// <summary>
        /// WM_MOUSEFIRST through WM_MOUSELAST bound the client-area mouse messages for range tests.
        /// </summary>
        public static uint WM_MOUSEMOVE = 0x0200;
        public static uint WM_LBUTTONDOWN = 0x0201;
        public static uint WM_LBUTTONUP = 0x0202;
        public static uint WM_LBUTTONDBLCLK = 0x0203;
        public static uint WM_RBUTTONDOWN = 0x0204;
        public static uint WM_RBUTTONUP = 0x0205;
        public static uint WM_RBUTTONDBLCLK = 0x0206;
        public static uint WM_MBUTTONDOWN = 0x0207;
        public static uint WM_MBUTTONUP = 0x0208;
        public static uint WM_MBUTTONDBLCLK = 0x0209;

        /// <summary>
        /// The high word of wParam is a signed delta in WHEEL_DELTA steps.
        /// </summary>
        public static uint WM_MOUSEWHEEL = 0x020A;

        public static uint WM_XBUTTONDOWN = 0x020B;
        public static uint WM_XBUTTONUP = 0x020C;
        public static uint WM_XBUTTONDBLCLK = 0x020D;

        public static uint WM_MOUSEHWHEEL = 0x020E;

        // On WM_(L|M|R)BUTTONDBLCLK, a second WM_(L|M|R)BUTTONDOWN will 
        // occur before the WM_(L|M|R)BUTTONDBLCLK message is sent.
        // But on WM_XBUTTONDBLCLK, a WM_XBUTTONDOWN will never occur
        // and the WM_XBUTTONDBLCLK will be second message of the double
        // click pair.
        public static uint WM_MOUSELAST = 0x020E;

        /// <summary>
        /// One wheel notch; a delta of -240 means two notches toward the user.
        /// </summary>
        public static uint WHEEL_DELTA = 120;
        /// <summary>
        /// Carried in the high word of wParam of the WM_XBUTTON messages and in the data argument
        /// of mouse_event with XDown or XUp.
        /// </summary>
        public static uint XBUTTON1 = 0x0001;
        public static uint XBUTTON2 = 0x0002;

        /* Parent communication messages */
        public static uint WM_PARENTNOTIFY = 0x0210;
        public static uint WM_ENTERMENULOOP = 0x0211;
        public static uint WM_EXITMENULOOP = 0x0212;

        public static uint WM_NEXTMENU = 0x0213;
        public static uint WM_SIZING = 0x0214;
        public static uint WM_CAPTURECHANGED = 0x0215;
        public static uint WM_MOVING = 0x0216;

        /// <summary>
        /// wParam carries the power event code.
        /// </summary>
        public static uint WM_POWERBROADCAST = 0x0218;
   
        #endregion



        #region 模拟键盘鼠标事件
        /// <summary>
        /// Values are bits combined with |, e.g. LeftDown | LeftUp is 0x0006 and presses and
        /// releases in one call.
        /// </summary>
        public enum MouseEventFlag : uint
        {
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            /// <summary>
            /// Needs XBUTTON1 or XBUTTON2 in the data argument of mouse_event to pick the button.
            /// </summary>
            XDown = 0x0080,
            XUp = 0x0100,
            /// <summary>
            /// The data argument then carries the signed wheel amount cast to uint, e.g. -120 for
            /// one notch back.
            /// </summary>
            Wheel = 0x0800,
            /// <summary>
            /// Only meaningful together with Absolute, mapping the coordinates onto the whole
            /// virtual desktop.
            /// </summary>
            VirtualDesk = 0x4000,
            /// <summary>
            /// Makes dx and dy absolute coordinates normalized to 0..65535 across the screen;
            /// without it they are relative movements subject to mouse acceleration.
            /// </summary>
            Absolute = 0x8000
        }

        /// <summary>
        /// The enum's uint base type makes flags marshal as the native DWORD.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, IntPtr extraInfo);
        #endregion



        #region 模拟按键

        /// <summary>
        /// null for either string matches any class or title; returns zero when nothing matches.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        //查找窗体
        extern public static IntPtr FindWindow(string strClass, string strWindow);


        /// <summary>
        /// IntPtr.Zero as hwndChildAfter starts at the first child; passing the previous result
        /// continues the search after it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        //查找窗体中的窗体
        extern public static IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter,
        string strClass, string strWindow);


        /// <summary>
        /// The system may refuse to change the foreground window, in which case this returns false.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        //设置指定窗口为前置窗口，即窗体激活
        extern static public bool SetForegroundWindow(IntPtr hWnd);




        /// <summary>
        /// Retrieves the cursor's position, in screen coordinates.
        /// </summary>
        /// <see>See MSDN documentation for further information.</see>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref POINT lpPoint);


        /// <summary>
        /// X and Y are screen coordinates in pixels.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        public static extern bool SetCursorPos(int X, int Y);



        /// <summary>
        /// Changes the size, position, and Z order of a child, pop-up, or
        /// top-level window. These windows are ordered according to their
        /// appearance on the screen. The topmost window receives the highest
        /// rank and is the first window in the Z order.
        /// </summary>
        /// <param name="hWnd">
        /// Handle to the window.
        /// </param>
        /// <param name="hWndInsertAfter">
        /// Handle to the window to precede the positioned window in the Z order.
        /// </param>
        /// <param name="x">
        /// New position of the left side of the window.
        /// </param>
        /// <param name="y">
        /// New position of the top of the window.
        /// </param>
        /// <param name="cx">
        /// New width of the window.
        /// </param>
        /// <param name="cy">
        /// New height of the window.
        /// </param>
        /// <param name="flags">
        /// Window sizing and positioning flags.
        /// </param>
        /// <returns>
        /// If the function succeeds, the return value is nonzero; otherwise, it is zero.
        /// </returns>
        /// <seealso>
        /// See the MSDN documentation for further information.
        /// </seealso>
        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(
            IntPtr hWnd,
            int hWndInsertAfter,
            int X,
            int Y,
            int cx,
            int cy,
            UInt32 uFlags);
        
        #endregion




        #region 程序图标

        /// <summary>
        /// Chains three calls: the process id from the window, a process handle from the id, then
        /// the executable path from the handle. An invalid window leaves the id at 0, OpenProcess
        /// then returns IntPtr.Zero, the path call fails, and the untouched empty builder is
        /// returned.
        /// </summary>
        public static string GetAppRunPathFromHandle(IntPtr hwnd)
        {
            UInt32 result = 0;
            IntPtr hprocess = IntPtr.Zero;
            GetWindowThreadProcessId(hwnd, ref result);
            // PROCESS_ALL_ACCESS is read at call time; if the system refuses that access the
            // handle is IntPtr.Zero and the path stays empty.
            hprocess = OpenProcess(PROCESS_ALL_ACCESS, 0, result);
            // 260 characters matches the classic path limit; a longer path is truncated to fit.
            StringBuilder FullFileName = new StringBuilder(260);
            // Capacity is passed as nSize so the native side never writes past the buffer.
            GetModuleFileNameEx(hprocess, IntPtr.Zero, FullFileName, FullFileName.Capacity);
            // Closed before returning, after the path has already been copied into the builder.
            CloseHandle(hprocess);
            return FullFileName.ToString();
        }

        public static int PROCESS_ALL_ACCESS = 0x1F0FFF;
        /// <summary>
        /// Returns null if wrapping or cloning the extracted small icon throws; the message goes to
        /// the console and execution continues to the cleanup.
        /// </summary>
        public static Icon GetSmallIconFromHandle(IntPtr hwnd)
        {
            IntPtr LargeIconHandle = IntPtr.Zero;
            IntPtr SmallIconHandle = IntPtr.Zero;
            // An empty path from a refused or invalid window flows straight into ExtractIconEx,
            // which then extracts nothing and leaves both handles zero.
            string appName = GetAppRunPathFromHandle(hwnd);
            ExtractIconEx(appName, 0, ref LargeIconHandle, ref SmallIconHandle, 1);
            Icon icon = null;
            try
            {
                // Icon.FromHandle wraps the native handle without taking ownership of it, so the
                // icon returned is a copy that owns its own handle.
                icon = (Icon)Icon.FromHandle(SmallIconHandle).Clone();

            }
            catch (Exception ex)
            {
                Console.Out.WriteLine(ex.Message);
            }
            // Both native icons are destroyed only after Clone has run, since the wrapper from
            // FromHandle refers to the handle destroyed here.
            DestroyIcon(LargeIconHandle);
            DestroyIcon(SmallIconHandle);

            return icon;
        }


        #endregion



        #region ini文件操作

        /// <summary>
        /// Creates the file, section and key as needed; a null key removes the whole section and a
        /// null val removes the key.
        /// </summary>
        [DllImport("kernel32")]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// def is copied to retVal when the key is absent; the return counts characters copied
        /// without the null, and a value truncated to fit returns size minus 1.
        /// </summary>
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        #endregion



        #region 遍历窗口
        /// <summary>
        /// Calls the delegate once per top-level window; since enumeration finishes before
        /// returning, a local delegate reference stays alive long enough.
        /// </summary>
        [DllImport("user32")]
        public static extern int EnumWindows(CallBack lpEnumFunc, int lParam);
        /// <summary>
        /// Visits children of children as well, not only direct children of hWndParent.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int EnumChildWindows(IntPtr hWndParent, CallBack lpfn, int lParam);
        #endregion


        #region 内存直接修改
        /// <summary>
        /// Reads nSize bytes from the target address into a single int, so nSize up to 4 fits the
        /// buffer.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int ReadProcessMemory(int hProcess, int lpBaseAddress, out int lpBuffer, int nSize, int lpNumberOfBytesWritten);

        /// <summary>
        /// An int-typed overload picked when the process id argument is an int; its handle pairs
        /// with the int-handle memory calls and CloseHandle below.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int OpenProcess(int dwDesiredAccess, int bInheritHandle, int dwProcessId);

        /// <summary>
        /// Copies nSize bytes from lpBuffer into the target process at lpBaseAddress; the handle
        /// needs write access.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool WriteProcessMemory(int hProcess, int lpBaseAddress, out int lpBuffer, int nSize, int lpNumberOfBytesWritten);

        /// <summary>
        /// Closes handles from the int-returning OpenProcess overload.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int CloseHandle(int hProcess);

        /// <summary>
        /// Enable switches the privilege on or off, Thread selects the thread token instead of the
        /// process token, and OldValue receives the prior state.
        /// </summary>
        [DllImport("ntdll.dll")]
        public static extern void RtlAdjustPrivilege(int Privilege, bool Enable, bool Thread, out bool OldValue);
        #endregion


    }

    /// <summary>
    /// Called once for each window that EnumWindows or EnumChildWindows visits; returning false
    /// ends the enumeration.
    /// </summary>
    public delegate bool CallBack(IntPtr hwnd, IntPtr lParam);

    /// <summary>
    /// Sequential layout matches the native four-int RECT; right and bottom lie just outside the
    /// area.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        /// <summary>
        /// e.g. left 100 and right 400 give 300; an inverted rectangle gives a negative width.
        /// </summary>
        public int Width()
        {
            return right - left;
        }

        /// <summary>
        /// e.g. top 50 and bottom 250 give 200.
        /// </summary>
        public int Height()
        {
            return bottom - top;
        }
    }

    /// <summary>
    /// The native point layout used by GetCursorPos; WindowFromPoint takes the equally laid out
    /// System.Drawing.Point instead.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int x;
        public int y;
    }
}
