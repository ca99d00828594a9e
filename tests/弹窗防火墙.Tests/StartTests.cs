using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace 弹窗防火墙.Tests
{
	public class StartTests : Desktop
	{
		[Fact]
		public void Start_OpensTheWindowAndLoadsTheBlockList()
		{
			Start("WindowBlockList.xml", "<BlockList><WindowInfo><WindowTitle>广告弹窗</WindowTitle><WindowClassName>Xmessage</WindowClassName></WindowInfo>"
				+ "<WindowInfo><WindowClassName>PopupClass</WindowClassName></WindowInfo></BlockList>");

			Assert.True(Form.IsHandleCreated);
			Assert.True(Form.Visible);
			Assert.Equal(new[] { "广告弹窗|Xmessage", "|PopupClass" }, Rows());
			Assert.False(Find<CheckBox>("checkBoxAutoStart").Checked);
		}

		[Fact]
		public void Start_ChecksTheAutostartValue()
		{
			string value = "\"" + AppDomain.CurrentDomain.BaseDirectory + "弹窗防火墙.lnk" + "\"";
			try
			{
				SetAutostart(value);
				NewWorkingDirectory("弹窗防火墙.lnk", "");
				Assert.Empty(MessagesOf(() => Form = new frame1()));
				Assert.True(Find<CheckBox>("checkBoxAutoStart").Checked);
				Form.Dispose();

				// A changed value is reported and written back, and the box is left unchecked.
				SetAutostart("\"/elsewhere/弹窗防火墙.lnk\"");
				Assert.Contains("开机自启动设置出错", MessagesOf(() => Form = new frame1()).Single());
				Assert.False(Find<CheckBox>("checkBoxAutoStart").Checked);
				Assert.Equal(value, Registry.LocalMachine.OpenSubKey(RunKey).GetValue("tanchuangfirewall"));

			}
			finally
			{
				SetAutostart(null);
			}
		}

		private static void SetAutostart(string value)
		{
			using (RegistryKey run = Registry.LocalMachine.OpenSubKey(RunKey, true))
			{
				if (value == null)
					run.DeleteValue("tanchuangfirewall", false);
				else
					run.SetValue("tanchuangfirewall", value);
			}
		}
	}
}
