using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Win32API;
using Xunit;

namespace 弹窗防火墙.Tests
{
	/// <summary>
	/// Starts frame1 as Main builds it, in a working directory of its own, drives it as a user
	/// would, and cleans up after each test: the form and the X programs that the test started.
	/// </summary>
	public abstract class Desktop : IDisposable
	{
		public const string RunKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\";
		protected frame1 Form;
		private List<Process> _Programs = new List<Process>();

		static Desktop()
		{
			// Mono keeps HKLM in a folder; Windows always has the Run key that the start reads.
			string registry = Path.Combine(Path.GetTempPath(), "tanchuang-registry-" + Process.GetCurrentProcess().Id);
			Directory.CreateDirectory(Path.Combine(registry, "LocalMachine/software/microsoft/windows/currentversion/run"));
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
		}

		/// <summary>A new working directory with the art and the given files (name, text, ...).</summary>
		protected static void NewWorkingDirectory(params string[] files)
		{
			string dir = Path.Combine(Path.GetTempPath(), "tanchuang-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			foreach (string art in new[] { "app.ico", "CursorShiZi.cur" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, art), Path.Combine(dir, art));
			for (int i = 0; i < files.Length; i += 2)
				File.WriteAllText(Path.Combine(dir, files[i]), files[i + 1]);
			Environment.CurrentDirectory = dir;
		}

		/// <summary>What Main does: builds frame1 and shows it.</summary>
		protected frame1 Open()
		{
			Form = new frame1();
			Form.Show();
			Pump(() => Form.Visible, 2000);
			return Form;
		}

		protected frame1 Start(params string[] files)
		{
			NewWorkingDirectory(files);
			return Open();
		}

		public void Dispose()
		{
			if (Form != null)
				Form.Dispose();
			foreach (Process program in _Programs)
				if (!program.HasExited)
					program.Kill();
		}

		/// <summary>Runs the UI's message loop until done holds or the time is up.</summary>
		protected static bool Pump(Func<bool> done, int milliseconds)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done())
			{
				if (clock.ElapsedMilliseconds > milliseconds)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		protected T Find<T>(string name) where T : Control
		{
			return (T)Form.Controls.Find(name, true).Single();
		}

		protected void Click(string button)
		{
			Find<Button>(button).PerformClick();
		}

		protected static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		/// <summary>Raises an event as the UI does, through the owner's own handler.</summary>
		protected static object Raise(object owner, string method, params object[] arguments)
		{
			return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, arguments);
		}

		/// <summary>Runs the action and closes each form it shows while it runs; returns them.</summary>
		protected static List<Form> Closing(Action action)
		{
			List<Form> shown = new List<Form>();
			List<Form> before = Application.OpenForms.Cast<Form>().ToList();
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
						if (open.Visible && !before.Contains(open) && !shown.Contains(open))
						{
							shown.Add(open);
							open.Close();
						}
				};
				timer.Start();
				action();
			}
			return shown;
		}

		/// <summary>The texts of the message boxes that the action shows.</summary>
		protected static string[] MessagesOf(Action action)
		{
			return Closing(action).Select(box => Field<string>(box, "msgbox_text")).ToArray();
		}

		/// <summary>Starts an X program and, given its title, waits for its window to show.</summary>
		protected Process Program(string program, string arguments, string title = null, StringBuilder output = null)
		{
			ProcessStartInfo info = new ProcessStartInfo(program, arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			Process started = Process.Start(info);
			_Programs.Add(started);
			started.OutputDataReceived += (sender, line) => { if (output != null) lock (output) output.AppendLine(line.Data); };
			started.BeginOutputReadLine();
			if (title != null)
				Assert.True(Pump(() => Win32.IsWindowVisible(WindowTitled(title)), 5000), title + " did not show");
			return started;
		}

		protected static IntPtr WindowTitled(string title)
		{
			IntPtr found = IntPtr.Zero;
			Win32.EnumWindows(delegate (IntPtr hwnd, IntPtr lParam)
			{
				StringBuilder text = new StringBuilder(256);
				Win32.GetWindowText(hwnd, text, 256);
				if (text.ToString() == title)
					found = hwnd;
				return found == IntPtr.Zero;
			}, 0);
			return found;
		}

		/// <summary>The block list as "title|class" rows.</summary>
		protected string[] Rows()
		{
			return Find<ListView>("lvwBlockList").Items.Cast<ListViewItem>()
				.Select(row => row.SubItems["WindowTitle"].Text + "|" + row.SubItems["WindowClassName"].Text).ToArray();
		}

		protected void Block(string title, string className, params string[] methods)
		{
			Find<TextBox>("txtWindowTitle").Text = title;
			Find<TextBox>("txtWindowClassName").Text = className;
			Click("btnAddWindowToBlockList");
			CheckedListBox list = Find<CheckedListBox>("checkedListBox1");
			foreach (string method in methods)
				list.SetItemChecked(list.Items.IndexOf(method), true);
		}
	}
}
