using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace 弹窗防火墙
{
	/// <summary>
	/// System-wide hooks. The native hook library watches every window (CBT) or the mouse
	/// (MouseLL) and posts each event to the given window as a registered message; the form
	/// hands every message it gets to ProcessWindowMessage, which raises the matching event on
	/// the UI thread.
	/// </summary>
	public class GlobalHooks
	{
		public delegate void WindowEventHandler(IntPtr Handle);

		private Control _Window;
		public CBTHook CBT;
		public MouseLLHook MouseLL;

		public GlobalHooks(Control Window)
		{
			_Window = Window;
			CBT = new CBTHook(this);
			MouseLL = new MouseLLHook(this);
			// Windows Forms recreates the form's window when some properties change (such as
			// ShowInTaskbar); the hooks that are running then post to the new window.
			_Window.HandleCreated += new EventHandler(Window_HandleCreated);
		}

		private void Window_HandleCreated(object sender, EventArgs e)
		{
			if (CBT.Running)
				CBT.Start();
			if (MouseLL.Running)
				MouseLL.Start();
		}

		public void ProcessWindowMessage(ref Message m)
		{
			CBT.ProcessWindowMessage(ref m);
			MouseLL.ProcessWindowMessage(ref m);
		}

		[DllImport("user32.dll")]
		private static extern int RegisterWindowMessage(string lpString);

		/// <summary>The native hooks: CBT is 0, MouseLL is 1.</summary>
		[DllImport("GlobalHooks.dll")]
		private static extern bool StartHook(int Kind, IntPtr Destination);
		[DllImport("GlobalHooks.dll")]
		private static extern void StopHook(int Kind);

		public class Hook
		{
			private GlobalHooks _Hooks;
			private int _Kind;
			internal bool Running;

			internal Hook(GlobalHooks Hooks, int Kind)
			{
				_Hooks = Hooks;
				_Kind = Kind;
			}

			/// <summary>
			/// Starts the hook, or points a running one at the form's current window.
			/// </summary>
			public void Start()
			{
				Running = StartHook(_Kind, _Hooks._Window.Handle);
			}

			public void Stop()
			{
				StopHook(_Kind);
				Running = false;
			}
		}

		public class CBTHook : Hook
		{
			public event WindowEventHandler Activate;
			public event WindowEventHandler CreateWindow;
			public event WindowEventHandler DestroyWindow;

			private int _MsgActivate = RegisterWindowMessage("GLOBALHOOKS_CBT_ACTIVATE");
			private int _MsgCreateWindow = RegisterWindowMessage("GLOBALHOOKS_CBT_CREATEWINDOW");
			private int _MsgDestroyWindow = RegisterWindowMessage("GLOBALHOOKS_CBT_DESTROYWINDOW");

			internal CBTHook(GlobalHooks Hooks) : base(Hooks, 0)
			{
			}

			internal void ProcessWindowMessage(ref Message m)
			{
				// wParam carries the window that the event is about.
				if (m.Msg == _MsgActivate && Activate != null)
					Activate(m.WParam);
				else if (m.Msg == _MsgCreateWindow && CreateWindow != null)
					CreateWindow(m.WParam);
				else if (m.Msg == _MsgDestroyWindow && DestroyWindow != null)
					DestroyWindow(m.WParam);
			}
		}

		public class MouseLLHook : Hook
		{
			public event MouseEventHandler MouseMove;
			public event MouseEventHandler MouseUp;

			private int _MsgMouseMove = RegisterWindowMessage("GLOBALHOOKS_MOUSELL_MOUSEMOVE");
			private int _MsgMouseUp = RegisterWindowMessage("GLOBALHOOKS_MOUSELL_LBUTTONUP");

			internal MouseLLHook(GlobalHooks Hooks) : base(Hooks, 1)
			{
			}

			internal void ProcessWindowMessage(ref Message m)
			{
				// wParam and lParam carry the pointer's screen position.
				if (m.Msg == _MsgMouseMove && MouseMove != null)
					MouseMove(this, new MouseEventArgs(MouseButtons.None, 0, m.WParam.ToInt32(), m.LParam.ToInt32(), 0));
				else if (m.Msg == _MsgMouseUp && MouseUp != null)
					MouseUp(this, new MouseEventArgs(MouseButtons.Left, 1, m.WParam.ToInt32(), m.LParam.ToInt32(), 0));
			}
		}
	}
}
