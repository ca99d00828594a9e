using System.Windows.Forms;
using Win32API;
using Xunit;

namespace 弹窗防火墙.Tests
{
	public class PickerTests : Desktop
	{
		[Fact]
		public void Picker_ReadsTheWindowUnderThePointer()
		{
			Start();
			// 不在任务栏 makes Windows Forms recreate the form's window; the mouse hook follows it.
			Find<CheckBox>("checkBoxNotTaskBar").Checked = true;
			Program("xmessage", "-geometry +500+400 -title picker-target text", "picker-target");
			PictureBox cross = Find<PictureBox>("picShiZi");

			Raise(cross, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 15, 15, 0));
			Win32.SetCursorPos(520, 420);
			Assert.True(Pump(() => Find<TextBox>("txtWindowTitle").Text == "picker-target", 3000));
			Assert.Equal("Xmessage", Find<TextBox>("txtWindowClassName").Text);
			Assert.Equal(WindowTitled("picker-target").ToString(), Find<Label>("lblWndHandle").Text);
			Assert.Equal("鼠标位置： 520, 420", Find<Label>("LblMouse").Text);

			// Once released, the pointer only moves the position label.
			Raise(cross, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 15, 15, 0));
			Win32.SetCursorPos(900, 700);
			Assert.True(Pump(() => Find<Label>("LblMouse").Text == "鼠标位置： 900, 700", 3000));
			Assert.Equal("picker-target", Find<TextBox>("txtWindowTitle").Text);
		}

		[Fact]
		public void BlockList_AddsAndRemovesEntries()
		{
			Start();
			Find<TextBox>("txtWindowTitle").Text = "标题";
			Find<TextBox>("txtWindowClassName").Text = "类名";
			Click("btnAddWindowToBlockList");
			Click("button1");
			Click("button3");
			Find<TextBox>("txtWindowTitle").Text = "";
			Find<TextBox>("txtWindowClassName").Text = "";
			Click("btnAddWindowToBlockList");
			Click("button1");
			Click("button3");
			Assert.Equal(new[] { "标题|类名", "|类名", "标题|" }, Rows());

			Assert.Equal(new[] { "您没有选择项目" }, MessagesOf(() => Click("btnRemoveBlockList")));
			Find<ListView>("lvwBlockList").Items[1].Selected = true;
			Assert.Empty(MessagesOf(() => Click("btnRemoveBlockList")));
			Assert.Equal(new[] { "标题|类名", "标题|" }, Rows());
		}
	}
}
