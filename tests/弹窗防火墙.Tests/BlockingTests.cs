using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Win32API;
using Xunit;

namespace 弹窗防火墙.Tests
{
	public class BlockingTests : Desktop
	{
		private void Tick()
		{
			Raise(Form, "tmrEnumWindows_Tick", Form, EventArgs.Empty);
		}

		[Fact]
		public void Enumeration_ClosesListedWindowsOnEachTick()
		{
			Start();
			Block("enum-blocked", "", "发送关闭消息");
			Process blocked = Program("xmessage", "-title enum-blocked text", "enum-blocked");
			Process other = Program("xmessage", "-title enum-other text", "enum-other");

			Click("btnStartEnumWindows");
			Assert.Equal("枚举状态：枚举窗体进行中", Find<Label>("lblEnumWindowsState").Text);
			Assert.True(Pump(() => blocked.HasExited, 5000));
			Pump(() => false, 1000);
			Assert.False(other.HasExited);

			Click("btnStopEnumWindows");
			Assert.Equal("枚举状态：结束枚举", Find<Label>("lblEnumWindowsState").Text);
			Assert.False(Field<Timer>(Form, "tmrEnumWindows").Enabled);
		}

		[Fact]
		public void KillMethod_KillsTheWindowsProcess()
		{
			Start();
			Block("", "Xmessage", "野蛮杀死进程");
			Process target = Program("xmessage", "-title kill-me text", "kill-me");
			// Most programs name their process in _NET_WM_PID; xmessage does not, so it is set here.
			Process.Start("xprop", "-id " + WindowTitled("kill-me") + " -f _NET_WM_PID 32c -set _NET_WM_PID " + target.Id).WaitForExit();

			Tick();
			Assert.True(target.WaitForExit(3000));
		}

		[Fact]
		public void ClickMethod_MovesTheWindowToTheCornerAndClicksIt()
		{
			Start();
			Block("click-me", "", "模拟鼠标点击");
			StringBuilder events = new StringBuilder();
			Program("xev", "-geometry 200x150+400+300 -name click-me", "click-me", events);
			Win32.SetCursorPos(5, 700);

			Tick();
			RECT rect = new RECT();
			Win32.GetWindowRect(WindowTitled("click-me"), ref rect);
			Assert.Equal(new[] { 0, 0, 200, 150 }, new[] { rect.left, rect.top, rect.right, rect.bottom });
			Assert.True(Pump(() => { lock (events) return events.ToString().Contains("ButtonRelease event"); }, 3000));
			Assert.Contains("root:(190,10)", events.ToString().Substring(events.ToString().IndexOf("ButtonPress event")));
			POINT cursor = new POINT();
			Win32.GetCursorPos(ref cursor);
			Assert.Equal(new[] { 5, 700 }, new[] { cursor.x, cursor.y });
		}

		[Fact]
		public void SpeedBox_TakesDigitsAndSetsTheInterval()
		{
			Start();
			TextBox speed = Find<TextBox>("txtEnumWindowSpeed");
			KeyPressEventArgs letter = new KeyPressEventArgs('a'), digit = new KeyPressEventArgs('5'), backspace = new KeyPressEventArgs((char)8);
			foreach (KeyPressEventArgs key in new[] { letter, digit, backspace })
				Raise(speed, "OnKeyPress", key);
			Assert.Equal(new[] { true, false, false }, new[] { letter.Handled, digit.Handled, backspace.Handled });

			speed.Text = "350";
			Assert.Equal(350, Field<Timer>(Form, "tmrEnumWindows").Interval);
			speed.Text = "0";
			speed.Text = "";
			Assert.Equal(350, Field<Timer>(Form, "tmrEnumWindows").Interval);
		}

		[Fact]
		public void CbtHook_ClosesNewListedWindowsWhileLoaded()
		{
			Start();
			Block("cbt-blocked", "", "发送关闭消息");
			Click("BtnInitCbt");
			// 不在任务栏 makes Windows Forms recreate the form's window; the loaded hook follows it.
			Find<CheckBox>("checkBoxNotTaskBar").Checked = true;

			Process blocked = Program("xmessage", "-title cbt-blocked text");
			Assert.True(Pump(() => blocked.HasExited, 5000));
			Assert.Equal("钩子状态：已加载", Find<Label>("lblCBTHookState").Text);

			Click("BtnUninitCbt");
			Assert.Equal("钩子状态：已卸载", Find<Label>("lblCBTHookState").Text);
			Process stays = Program("xmessage", "-title cbt-blocked text", "cbt-blocked");
			Pump(() => false, 1000);
			Assert.False(stays.HasExited);
		}
	}
}
