using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace 弹窗防火墙.Tests
{
	public class SettingsTests : Desktop
	{
		private int[] CheckedMethods()
		{
			return Find<CheckedListBox>("checkedListBox1").CheckedIndices.Cast<int>().ToArray();
		}

		[Fact]
		public void Settings_SurviveCloseAndStart()
		{
			Start();
			Block("saved-title", "saved-class", "模拟鼠标点击");
			Find<TextBox>("txtWindowTitle").Text = "";
			Click("button1");
			Find<CheckBox>("checkBoxMinAfterStart").Checked = true;
			Find<CheckBox>("checkBoxNotTaskBar").Checked = true;
			Find<CheckBox>("chkEnumWindowsAfterProcessStart").Checked = true;
			Find<CheckBox>("chkHookAfterProcessStart").Checked = true;
			Find<TextBox>("txtEnumWindowSpeed").Text = "300";
			Form.Close();
			Assert.Contains("<isKillProcess>False</isKillProcess>", File.ReadAllText("config.xml"));
			Assert.Contains("<isMouse_Event>True</isMouse_Event>", File.ReadAllText("config.xml"));

			Open();
			Assert.Equal(new[] { "saved-title|saved-class", "|saved-class" }, Rows());
			Assert.Equal(new[] { 1 }, CheckedMethods());
			Assert.True(Find<CheckBox>("checkBoxMinAfterStart").Checked);
			Assert.True(Find<CheckBox>("checkBoxNotTaskBar").Checked);
			Assert.False(Form.ShowInTaskbar);
			Assert.True(Find<CheckBox>("chkEnumWindowsAfterProcessStart").Checked);
			Assert.True(Field<Timer>(Form, "tmrEnumWindows").Enabled);
			Assert.True(Find<CheckBox>("chkHookAfterProcessStart").Checked);
			Assert.True(Field<bool>(Field<GlobalHooks>(Form, "_GlobalHooks").CBT, "Running"));
			Assert.Equal("300", Find<TextBox>("txtEnumWindowSpeed").Text);
			Assert.Equal(300, Field<Timer>(Form, "tmrEnumWindows").Interval);
		}

		[Fact]
		public void Settings_EachMethodLoadsFromItsOwnElement()
		{
			Start("config.xml", "<Config><isSendWMClose>False</isSendWMClose><isKillProcess>True</isKillProcess><isMouse_Event>False</isMouse_Event></Config>");
			Assert.Equal(new[] { "野蛮杀死进程" }, Find<CheckedListBox>("checkedListBox1").CheckedItems.Cast<string>());
		}

		private ToolStripItem TrayItem(string text)
		{
			return Form.notifyIcon1.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == text);
		}

		[Fact]
		public void Tray_OpensMinimizesAndClosesTheProgram()
		{
			Start();
			TrayItem("最小化").PerformClick();
			Assert.False(Form.Visible);
			TrayItem("打开程序").PerformClick();
			Assert.True(Form.Visible);
			TrayItem("最小化").PerformClick();
			Raise(Form.notifyIcon1, "OnDoubleClick", EventArgs.Empty);
			Assert.True(Form.Visible);

			Block("tray-title", "");
			TrayItem("关闭程序").PerformClick();
			Assert.False(Form.IsHandleCreated);
			Assert.Contains("tray-title", File.ReadAllText("WindowBlockList.xml"));
		}

		[Fact]
		public void About_ShowsAboutBox1Modally()
		{
			Start();
			List<Form> shown = Closing(() => Click("btnAbout"));
			Assert.IsType<AboutBox1>(shown.Single());
		}

		[Fact]
		public void Advertisement_ShowsTheAdvertisementForm()
		{
			Start();
			Click("btnAdvertisement");
			frmAdvertisement advertisement = Application.OpenForms.OfType<frmAdvertisement>().Single();
			Assert.True(advertisement.Visible);
			Assert.Equal("广告", advertisement.Text);
			advertisement.Close();
		}
	}
}
