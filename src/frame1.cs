using System;
using Win32API;

using System.Xml;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace 弹窗防火墙
{
	public class frame1 : Form
	{
		#region Designer generated code
		private System.Windows.Forms.Button BtnInitCbt;
		private System.Windows.Forms.Button BtnUninitCbt;
		private System.Windows.Forms.Label LblMouse;
		private System.Windows.Forms.Label lblCBTHookState;
		private System.Windows.Forms.PictureBox picShiZi;

		private System.ComponentModel.Container components = null;
		GlobalHooks _GlobalHooks;
		private bool boolGetForm;
		private Cursor cursorShiZi;
		private IntPtr hwndOld;
		private Button btnAddWindowToBlockList;
		private Label label1;
		private Label lblWndHandle;
		private Label label2;
		private Label label3;
		private Label label4;
		private PictureBox picWndIcon;
		private Label label5;
		private Button button1;
		private Label label7;
		private Button button3;
		private TextBox txtWindowClassName;
		private TextBox txtWindowTitle;
		private Label label8;
		private Label label9;
		private TextBox textBox1;
		private Button btnStartEnumWindows;
		private Button btnStopEnumWindows;
		private Label label10;
		private Label lblEnumWindowsState;
		private System.Windows.Forms.Timer tmrEnumWindows;
		private Button btnAbout;
		private Button btnAdvertisement;
		private Label label11;
		private CheckBox checkBoxAutoStart;
		private CheckBox checkBoxMinAfterStart;
		private CheckBox checkBoxNotTaskBar;
        private System.Windows.Forms.ToolStripMenuItem 打开窗体ToolStripMenuItem;
        private ToolStripMenuItem 最小化ToolStripMenuItem;
        private ToolStripMenuItem 关闭程序ToolStripMenuItem;
        private CheckedListBox checkedListBox1;
        private Label label12;
        private CheckBox chkEnumWindowsAfterProcessStart;
        private CheckBox chkHookAfterProcessStart;
        private Label label14;
        private TextBox txtEnumWindowSpeed;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private ListView lvwBlockList;
        private ColumnHeader colWndTitle;
        private ColumnHeader colWndClassName;
        private LinkLabel linkLabel1;
        private Label label6;
        private Button btnRemoveBlockList;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer5;
        public NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
		public frame1()
		{
			InitializeComponent();

			// The hooks post to this form's window and follow it when Windows Forms recreates it.
			// Hook notifications arrive as messages to it and are forwarded by WndProc, so the
			// hooks must be built before any event is attached or started.
			_GlobalHooks = new GlobalHooks(this);

			_GlobalHooks.CBT.Activate += new GlobalHooks.WindowEventHandler(_GlobalHooks_CbtActivate);
			_GlobalHooks.CBT.CreateWindow += new GlobalHooks.WindowEventHandler(_GlobalHooks_CbtCreateWindow);
			_GlobalHooks.CBT.DestroyWindow += new GlobalHooks.WindowEventHandler(_GlobalHooks_CbtDestroyWindow);
		
			_GlobalHooks.MouseLL.MouseMove += new MouseEventHandler(MouseLL_MouseMove);
			_GlobalHooks.MouseLL.MouseUp += new MouseEventHandler(MouseLL_MouseUp);
			_GlobalHooks.MouseLL.Start();
            // The block list is loaded before the config, because loadConfigXML can start the
            // timer or the hook, and both read lvwBlockList.
            loadBlockListXml();

            // Relative file names here and below resolve against the working directory, not the
            // program's directory.
            Icon = new Icon("app.ico");
            notifyIcon1.Icon = new Icon("app.ico");
            
            Microsoft.Win32.RegistryKey kLocalMachine = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey skSubKey = kLocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\");
            //开机自启动
            foreach (string skString in skSubKey.GetValueNames())
            {
                if (skString == "tanchuangfirewall")//如果注册表中有这个软件，将checkbox设为选中
                {
                    this.checkBoxAutoStart.Checked = true;
                    
                    //判断是否被改动，改动的话，重写注册表
                    string strValue = "\"" + System.AppDomain.CurrentDomain.BaseDirectory + "弹窗防火墙.lnk" + "\"";
                    // The stored value must be the quoted path of the shortcut in the program's
                    // directory. If it differs or the shortcut is missing, the value is rewritten
                    // and the box is unchecked.
                    if (skSubKey.GetValue("tanchuangfirewall").ToString() != strValue || !System.IO.File.Exists("弹窗防火墙.lnk"))//有改动或者快捷方式不在
                    {
                        MessageBox.Show("开机自启动设置出错，请在本程序目录新建一个指向本程序的快捷方式，快捷方式文件名为“弹窗防火墙”，开机自启动是靠这个来实现的。");
                        
                        // Writing under LocalMachine needs administrator rights; without them
                        // setRegeditItem returns false and the value stays as it was.
                        setRegeditItem("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run\\", "tanchuangfirewall", strValue);
                        this.checkBoxAutoStart.Checked = false;
                    }
                    break;
                }
            }
            skSubKey.Close();

            loadConfigXML();
            kLocalMachine.Close();
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				_GlobalHooks.CBT.Stop();
				_GlobalHooks.MouseLL.Stop();

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.BtnUninitCbt = new System.Windows.Forms.Button();
            this.BtnInitCbt = new System.Windows.Forms.Button();
            this.LblMouse = new System.Windows.Forms.Label();
            this.lblCBTHookState = new System.Windows.Forms.Label();
            this.picShiZi = new System.Windows.Forms.PictureBox();
            this.btnAddWindowToBlockList = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblWndHandle = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.picWndIcon = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.txtWindowClassName = new System.Windows.Forms.TextBox();
            this.txtWindowTitle = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnStartEnumWindows = new System.Windows.Forms.Button();
            this.btnStopEnumWindows = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.lblEnumWindowsState = new System.Windows.Forms.Label();
            this.tmrEnumWindows = new System.Windows.Forms.Timer(this.components);
            this.btnAbout = new System.Windows.Forms.Button();
            this.btnAdvertisement = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.checkBoxAutoStart = new System.Windows.Forms.CheckBox();
            this.checkBoxMinAfterStart = new System.Windows.Forms.CheckBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.打开窗体ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.最小化ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关闭程序ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkBoxNotTaskBar = new System.Windows.Forms.CheckBox();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.label12 = new System.Windows.Forms.Label();
            this.chkEnumWindowsAfterProcessStart = new System.Windows.Forms.CheckBox();
            this.chkHookAfterProcessStart = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtEnumWindowSpeed = new System.Windows.Forms.TextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.lvwBlockList = new System.Windows.Forms.ListView();
            this.colWndTitle = new System.Windows.Forms.ColumnHeader();
            this.colWndClassName = new System.Windows.Forms.ColumnHeader();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label6 = new System.Windows.Forms.Label();
            this.btnRemoveBlockList = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picShiZi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWndIcon)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.splitContainer5.Panel1.SuspendLayout();
            this.splitContainer5.Panel2.SuspendLayout();
            this.splitContainer5.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnUninitCbt
            // 
            this.BtnUninitCbt.Location = new System.Drawing.Point(128, 62);
            this.BtnUninitCbt.Name = "BtnUninitCbt";
            this.BtnUninitCbt.Size = new System.Drawing.Size(110, 35);
            this.BtnUninitCbt.TabIndex = 2;
            this.BtnUninitCbt.Text = "卸载CBT全局钩子";
            this.BtnUninitCbt.Click += new System.EventHandler(this.BtnUninitCbt_Click);
            // 
            // BtnInitCbt
            // 
            this.BtnInitCbt.Location = new System.Drawing.Point(12, 61);
            this.BtnInitCbt.Name = "BtnInitCbt";
            this.BtnInitCbt.Size = new System.Drawing.Size(110, 35);
            this.BtnInitCbt.TabIndex = 1;
            this.BtnInitCbt.Text = "加载CBT全局钩子";
            this.BtnInitCbt.Click += new System.EventHandler(this.BtnInitCbt_Click);
            // 
            // LblMouse
            // 
            this.LblMouse.Location = new System.Drawing.Point(4, 29);
            this.LblMouse.Name = "LblMouse";
            this.LblMouse.Size = new System.Drawing.Size(190, 16);
            this.LblMouse.TabIndex = 4;
            this.LblMouse.Text = "鼠标位置：";
            // 
            // lblCBTHookState
            // 
            this.lblCBTHookState.AutoSize = true;
            this.lblCBTHookState.Location = new System.Drawing.Point(12, 100);
            this.lblCBTHookState.Name = "lblCBTHookState";
            this.lblCBTHookState.Size = new System.Drawing.Size(65, 12);
            this.lblCBTHookState.TabIndex = 5;
            this.lblCBTHookState.Text = "钩子状态：";
            // 
            // picShiZi
            // 
            this.picShiZi.Location = new System.Drawing.Point(6, 110);
            this.picShiZi.Name = "picShiZi";
            this.picShiZi.Size = new System.Drawing.Size(33, 33);
            this.picShiZi.TabIndex = 7;
            this.picShiZi.TabStop = false;
            this.picShiZi.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picShiZi_MouseDown);
            this.picShiZi.Paint += new System.Windows.Forms.PaintEventHandler(this.picShiZi_Paint);
            this.picShiZi.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picShiZi_MouseUp);
            // 
            // btnAddWindowToBlockList
            // 
            this.btnAddWindowToBlockList.Location = new System.Drawing.Point(6, 149);
            this.btnAddWindowToBlockList.Name = "btnAddWindowToBlockList";
            this.btnAddWindowToBlockList.Size = new System.Drawing.Size(155, 25);
            this.btnAddWindowToBlockList.TabIndex = 10;
            this.btnAddWindowToBlockList.Text = "添加到黑名单";
            this.btnAddWindowToBlockList.UseVisualStyleBackColor = true;
            this.btnAddWindowToBlockList.Click += new System.EventHandler(this.btnAddBlockList_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "句柄：";
            // 
            // lblWndHandle
            // 
            this.lblWndHandle.AutoSize = true;
            this.lblWndHandle.Location = new System.Drawing.Point(45, 45);
            this.lblWndHandle.Name = "lblWndHandle";
            this.lblWndHandle.Size = new System.Drawing.Size(29, 12);
            this.lblWndHandle.TabIndex = 12;
            this.lblWndHandle.Text = "句柄";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 13;
            this.label2.Text = "类名：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 14;
            this.label3.Text = "标题：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(215, 136);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 16;
            this.label4.Text = "图标：";
            this.label4.Visible = false;
            // 
            // picWndIcon
            // 
            this.picWndIcon.Location = new System.Drawing.Point(274, 136);
            this.picWndIcon.Name = "picWndIcon";
            this.picWndIcon.Size = new System.Drawing.Size(41, 12);
            this.picWndIcon.TabIndex = 17;
            this.picWndIcon.TabStop = false;
            this.picWndIcon.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(44, 121);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(233, 12);
            this.label5.TabIndex = 18;
            this.label5.Text = "拖动左边这个十字到窗体，窗体会高亮显示";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 180);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(155, 25);
            this.button1.TabIndex = 21;
            this.button1.Text = "添加这类窗体到黑名单";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label7
            // 
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label7.Location = new System.Drawing.Point(164, 174);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(160, 31);
            this.label7.TabIndex = 22;
            this.label7.Text = "这类窗体指的是：窗体类名相同，即使标题不同的也拦截。";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(6, 211);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(155, 25);
            this.button3.TabIndex = 26;
            this.button3.Text = "添加这个标题到黑名单";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // txtWindowClassName
            // 
            this.txtWindowClassName.Location = new System.Drawing.Point(52, 67);
            this.txtWindowClassName.Name = "txtWindowClassName";
            this.txtWindowClassName.Size = new System.Drawing.Size(272, 21);
            this.txtWindowClassName.TabIndex = 27;
            // 
            // txtWindowTitle
            // 
            this.txtWindowTitle.Location = new System.Drawing.Point(51, 93);
            this.txtWindowTitle.Name = "txtWindowTitle";
            this.txtWindowTitle.Size = new System.Drawing.Size(273, 21);
            this.txtWindowTitle.TabIndex = 28;
            // 
            // label8
            // 
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label8.Location = new System.Drawing.Point(164, 217);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(160, 19);
            this.label8.TabIndex = 29;
            this.label8.Text = "拦截所有是这个标题的窗体";
            // 
            // label9
            // 
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label9.Location = new System.Drawing.Point(12, 8);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(226, 50);
            this.label9.TabIndex = 30;
            this.label9.Text = "注意：这种钩子会被所有的杀毒软件判断为病毒行为！";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(5, 256);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(319, 21);
            this.textBox1.TabIndex = 32;
            this.textBox1.Text = "支援作者：支付宝：   author@example.com ";
            // 
            // btnStartEnumWindows
            // 
            this.btnStartEnumWindows.Location = new System.Drawing.Point(5, 64);
            this.btnStartEnumWindows.Name = "btnStartEnumWindows";
            this.btnStartEnumWindows.Size = new System.Drawing.Size(131, 33);
            this.btnStartEnumWindows.TabIndex = 33;
            this.btnStartEnumWindows.Text = "开始枚举所有窗体";
            this.btnStartEnumWindows.UseVisualStyleBackColor = true;
            this.btnStartEnumWindows.Click += new System.EventHandler(this.btnStartEnumWindows_Click);
            // 
            // btnStopEnumWindows
            // 
            this.btnStopEnumWindows.Location = new System.Drawing.Point(140, 64);
            this.btnStopEnumWindows.Name = "btnStopEnumWindows";
            this.btnStopEnumWindows.Size = new System.Drawing.Size(131, 33);
            this.btnStopEnumWindows.TabIndex = 34;
            this.btnStopEnumWindows.Text = "停止枚举所有窗体";
            this.btnStopEnumWindows.UseVisualStyleBackColor = true;
            this.btnStopEnumWindows.Click += new System.EventHandler(this.btnStopEnumWindows_Click);
            // 
            // label10
            // 
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label10.Location = new System.Drawing.Point(5, 8);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(266, 50);
            this.label10.TabIndex = 35;
            this.label10.Text = "这种枚举窗体方式不会被判定为病毒，但是是靠不停刷新的枚举方式来实现的。推荐这种方式！";
            // 
            // lblEnumWindowsState
            // 
            this.lblEnumWindowsState.AutoSize = true;
            this.lblEnumWindowsState.Location = new System.Drawing.Point(3, 103);
            this.lblEnumWindowsState.Name = "lblEnumWindowsState";
            this.lblEnumWindowsState.Size = new System.Drawing.Size(65, 12);
            this.lblEnumWindowsState.TabIndex = 36;
            this.lblEnumWindowsState.Text = "枚举状态：";
            // 
            // tmrEnumWindows
            // 
            this.tmrEnumWindows.Interval = 500;
            this.tmrEnumWindows.Tick += new System.EventHandler(this.tmrEnumWindows_Tick);
            // 
            // btnAbout
            // 
            this.btnAbout.Location = new System.Drawing.Point(115, 9);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(65, 25);
            this.btnAbout.TabIndex = 37;
            this.btnAbout.Text = "关于";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // btnAdvertisement
            // 
            this.btnAdvertisement.Location = new System.Drawing.Point(115, 40);
            this.btnAdvertisement.Name = "btnAdvertisement";
            this.btnAdvertisement.Size = new System.Drawing.Size(65, 25);
            this.btnAdvertisement.TabIndex = 38;
            this.btnAdvertisement.Text = "广告";
            this.btnAdvertisement.UseVisualStyleBackColor = true;
            this.btnAdvertisement.Click += new System.EventHandler(this.btnAdvertisement_Click);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(119, 8);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(119, 12);
            this.label11.TabIndex = 40;
            this.label11.Text = "如下是查看窗体信息";
            // 
            // checkBoxAutoStart
            // 
            this.checkBoxAutoStart.AutoSize = true;
            this.checkBoxAutoStart.Location = new System.Drawing.Point(10, 9);
            this.checkBoxAutoStart.Name = "checkBoxAutoStart";
            this.checkBoxAutoStart.Size = new System.Drawing.Size(84, 16);
            this.checkBoxAutoStart.TabIndex = 41;
            this.checkBoxAutoStart.Text = "开机自启动";
            this.checkBoxAutoStart.UseVisualStyleBackColor = true;
            this.checkBoxAutoStart.Visible = false;
            this.checkBoxAutoStart.CheckedChanged += new System.EventHandler(this.checkBoxAutoStart_CheckedChanged);
            // 
            // checkBoxMinAfterStart
            // 
            this.checkBoxMinAfterStart.AutoSize = true;
            this.checkBoxMinAfterStart.Location = new System.Drawing.Point(10, 31);
            this.checkBoxMinAfterStart.Name = "checkBoxMinAfterStart";
            this.checkBoxMinAfterStart.Size = new System.Drawing.Size(96, 16);
            this.checkBoxMinAfterStart.TabIndex = 42;
            this.checkBoxMinAfterStart.Text = "启动后最小化";
            this.checkBoxMinAfterStart.UseVisualStyleBackColor = true;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开窗体ToolStripMenuItem,
            this.最小化ToolStripMenuItem,
            this.关闭程序ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(119, 70);
            // 
            // 打开窗体ToolStripMenuItem
            // 
            this.打开窗体ToolStripMenuItem.Name = "打开窗体ToolStripMenuItem";
            this.打开窗体ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.打开窗体ToolStripMenuItem.Text = "打开程序";
            this.打开窗体ToolStripMenuItem.Click += new System.EventHandler(this.打开窗体ToolStripMenuItem_Click);
            // 
            // 最小化ToolStripMenuItem
            // 
            this.最小化ToolStripMenuItem.Name = "最小化ToolStripMenuItem";
            this.最小化ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.最小化ToolStripMenuItem.Text = "最小化";
            this.最小化ToolStripMenuItem.Click += new System.EventHandler(this.最小化ToolStripMenuItem_Click);
            // 
            // 关闭程序ToolStripMenuItem
            // 
            this.关闭程序ToolStripMenuItem.Name = "关闭程序ToolStripMenuItem";
            this.关闭程序ToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.关闭程序ToolStripMenuItem.Text = "关闭程序";
            this.关闭程序ToolStripMenuItem.Click += new System.EventHandler(this.关闭程序ToolStripMenuItem_Click);
            // 
            // checkBoxNotTaskBar
            // 
            this.checkBoxNotTaskBar.AutoSize = true;
            this.checkBoxNotTaskBar.Location = new System.Drawing.Point(10, 53);
            this.checkBoxNotTaskBar.Name = "checkBoxNotTaskBar";
            this.checkBoxNotTaskBar.Size = new System.Drawing.Size(84, 16);
            this.checkBoxNotTaskBar.TabIndex = 44;
            this.checkBoxNotTaskBar.Text = "不在任务栏";
            this.checkBoxNotTaskBar.UseVisualStyleBackColor = true;
            this.checkBoxNotTaskBar.CheckedChanged += new System.EventHandler(this.checkBoxNotTaskBar_CheckedChanged);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Items.AddRange(new object[] {
            "发送关闭消息",
            "模拟鼠标点击",
            "野蛮杀死进程"});
            this.checkedListBox1.Location = new System.Drawing.Point(86, 69);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(100, 52);
            this.checkedListBox1.TabIndex = 45;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(15, 85);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(65, 12);
            this.label12.TabIndex = 46;
            this.label12.Text = "关闭方式：";
            // 
            // chkEnumWindowsAfterProcessStart
            // 
            this.chkEnumWindowsAfterProcessStart.AutoSize = true;
            this.chkEnumWindowsAfterProcessStart.Location = new System.Drawing.Point(199, 99);
            this.chkEnumWindowsAfterProcessStart.Name = "chkEnumWindowsAfterProcessStart";
            this.chkEnumWindowsAfterProcessStart.Size = new System.Drawing.Size(72, 16);
            this.chkEnumWindowsAfterProcessStart.TabIndex = 48;
            this.chkEnumWindowsAfterProcessStart.Text = "自动枚举";
            this.chkEnumWindowsAfterProcessStart.UseVisualStyleBackColor = true;
            // 
            // chkHookAfterProcessStart
            // 
            this.chkHookAfterProcessStart.AutoSize = true;
            this.chkHookAfterProcessStart.Location = new System.Drawing.Point(166, 99);
            this.chkHookAfterProcessStart.Name = "chkHookAfterProcessStart";
            this.chkHookAfterProcessStart.Size = new System.Drawing.Size(72, 16);
            this.chkHookAfterProcessStart.TabIndex = 49;
            this.chkHookAfterProcessStart.Text = "自动钩子";
            this.chkHookAfterProcessStart.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label14.Location = new System.Drawing.Point(50, 39);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(174, 19);
            this.label14.TabIndex = 50;
            this.label14.Text = "枚举速率：            毫秒";
            // 
            // txtEnumWindowSpeed
            // 
            this.txtEnumWindowSpeed.Location = new System.Drawing.Point(115, 40);
            this.txtEnumWindowSpeed.Multiline = true;
            this.txtEnumWindowSpeed.Name = "txtEnumWindowSpeed";
            this.txtEnumWindowSpeed.Size = new System.Drawing.Size(67, 18);
            this.txtEnumWindowSpeed.TabIndex = 51;
            this.txtEnumWindowSpeed.Text = "200";
            this.txtEnumWindowSpeed.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtEnumWindowSpeed.TextChanged += new System.EventHandler(this.txtEnumWindowSpeed_TextChanged);
            this.txtEnumWindowSpeed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtEnumWindowSpeed_KeyPress);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.AutoScroll = true;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer4);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(722, 425);
            this.splitContainer1.SplitterDistance = 124;
            this.splitContainer1.TabIndex = 52;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.splitContainer5);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.checkBoxAutoStart);
            this.splitContainer4.Panel2.Controls.Add(this.btnAbout);
            this.splitContainer4.Panel2.Controls.Add(this.btnAdvertisement);
            this.splitContainer4.Panel2.Controls.Add(this.checkedListBox1);
            this.splitContainer4.Panel2.Controls.Add(this.checkBoxNotTaskBar);
            this.splitContainer4.Panel2.Controls.Add(this.checkBoxMinAfterStart);
            this.splitContainer4.Panel2.Controls.Add(this.label12);
            this.splitContainer4.Size = new System.Drawing.Size(722, 124);
            this.splitContainer4.SplitterDistance = 520;
            this.splitContainer4.TabIndex = 46;
            // 
            // splitContainer5
            // 
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Location = new System.Drawing.Point(0, 0);
            this.splitContainer5.Name = "splitContainer5";
            // 
            // splitContainer5.Panel1
            // 
            this.splitContainer5.Panel1.Controls.Add(this.label9);
            this.splitContainer5.Panel1.Controls.Add(this.BtnInitCbt);
            this.splitContainer5.Panel1.Controls.Add(this.chkHookAfterProcessStart);
            this.splitContainer5.Panel1.Controls.Add(this.BtnUninitCbt);
            this.splitContainer5.Panel1.Controls.Add(this.lblCBTHookState);
            // 
            // splitContainer5.Panel2
            // 
            this.splitContainer5.Panel2.Controls.Add(this.lblEnumWindowsState);
            this.splitContainer5.Panel2.Controls.Add(this.txtEnumWindowSpeed);
            this.splitContainer5.Panel2.Controls.Add(this.chkEnumWindowsAfterProcessStart);
            this.splitContainer5.Panel2.Controls.Add(this.btnStopEnumWindows);
            this.splitContainer5.Panel2.Controls.Add(this.btnStartEnumWindows);
            this.splitContainer5.Panel2.Controls.Add(this.label14);
            this.splitContainer5.Panel2.Controls.Add(this.label10);
            this.splitContainer5.Size = new System.Drawing.Size(520, 124);
            this.splitContainer5.SplitterDistance = 240;
            this.splitContainer5.TabIndex = 0;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.label11);
            this.splitContainer2.Panel2.Controls.Add(this.txtWindowClassName);
            this.splitContainer2.Panel2.Controls.Add(this.label7);
            this.splitContainer2.Panel2.Controls.Add(this.button3);
            this.splitContainer2.Panel2.Controls.Add(this.button1);
            this.splitContainer2.Panel2.Controls.Add(this.textBox1);
            this.splitContainer2.Panel2.Controls.Add(this.label5);
            this.splitContainer2.Panel2.Controls.Add(this.LblMouse);
            this.splitContainer2.Panel2.Controls.Add(this.txtWindowTitle);
            this.splitContainer2.Panel2.Controls.Add(this.picShiZi);
            this.splitContainer2.Panel2.Controls.Add(this.picWndIcon);
            this.splitContainer2.Panel2.Controls.Add(this.btnAddWindowToBlockList);
            this.splitContainer2.Panel2.Controls.Add(this.label8);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.splitContainer2.Panel2.Controls.Add(this.label4);
            this.splitContainer2.Panel2.Controls.Add(this.lblWndHandle);
            this.splitContainer2.Panel2.Controls.Add(this.label3);
            this.splitContainer2.Panel2.Controls.Add(this.label2);
            this.splitContainer2.Size = new System.Drawing.Size(722, 297);
            this.splitContainer2.SplitterDistance = 376;
            this.splitContainer2.TabIndex = 41;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.lvwBlockList);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.linkLabel1);
            this.splitContainer3.Panel2.Controls.Add(this.label6);
            this.splitContainer3.Panel2.Controls.Add(this.btnRemoveBlockList);
            this.splitContainer3.Size = new System.Drawing.Size(376, 297);
            this.splitContainer3.SplitterDistance = 246;
            this.splitContainer3.TabIndex = 9;
            // 
            // lvwBlockList
            // 
            this.lvwBlockList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colWndTitle,
            this.colWndClassName});
            this.lvwBlockList.FullRowSelect = true;
            this.lvwBlockList.GridLines = true;
            this.lvwBlockList.LabelEdit = true;
            this.lvwBlockList.Location = new System.Drawing.Point(12, 0);
            this.lvwBlockList.MultiSelect = false;
            this.lvwBlockList.Name = "lvwBlockList";
            this.lvwBlockList.Size = new System.Drawing.Size(357, 236);
            this.lvwBlockList.TabIndex = 8;
            this.lvwBlockList.UseCompatibleStateImageBehavior = false;
            this.lvwBlockList.View = System.Windows.Forms.View.Details;
            // 
            // colWndTitle
            // 
            this.colWndTitle.Text = "窗体标题";
            this.colWndTitle.Width = 134;
            // 
            // colWndClassName
            // 
            this.colWndClassName.Text = "窗体类名";
            this.colWndClassName.Width = 215;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(126, 18);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(143, 12);
            this.linkLabel1.TabIndex = 20;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://shop.example/";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(126, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 12);
            this.label6.TabIndex = 19;
            this.label6.Text = "欢迎光临我的淘宝小店";
            // 
            // btnRemoveBlockList
            // 
            this.btnRemoveBlockList.Location = new System.Drawing.Point(12, 4);
            this.btnRemoveBlockList.Name = "btnRemoveBlockList";
            this.btnRemoveBlockList.Size = new System.Drawing.Size(110, 23);
            this.btnRemoveBlockList.TabIndex = 9;
            this.btnRemoveBlockList.Text = "从黑名单中移除";
            this.btnRemoveBlockList.UseVisualStyleBackColor = true;
            this.btnRemoveBlockList.Click += new System.EventHandler(this.btnRemoveBlockList_Click);
            // 
            // frame1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(722, 425);
            this.Controls.Add(this.splitContainer1);
            this.MaximizeBox = false;
            this.Name = "frame1";
            this.Text = "弹窗防火墙";
            this.Load += new System.EventHandler(this.frame1_Load);
            this.Resize += new System.EventHandler(this.frame1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.picShiZi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picWndIcon)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.Panel2.PerformLayout();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer5.Panel1.ResumeLayout(false);
            this.splitContainer5.Panel1.PerformLayout();
            this.splitContainer5.Panel2.ResumeLayout(false);
            this.splitContainer5.Panel2.PerformLayout();
            this.splitContainer5.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frame1());
		}

		private void BtnInitCbt_Click(object sender, System.EventArgs e)
		{
			_GlobalHooks.CBT.Start();
		}

		private void BtnUninitCbt_Click(object sender, System.EventArgs e)
		{
			_GlobalHooks.CBT.Stop();
			lblCBTHookState.Text = "钩子状态：已卸载";
		}
		
		protected override void WndProc(ref Message m)
		{
			// Messages arrive while the handle is being created, which is before _GlobalHooks is
			// assigned.
			if(_GlobalHooks != null)
				_GlobalHooks.ProcessWindowMessage(ref m);

			base.WndProc (ref m);
		}


        #endregion

        private string GetWindowName(IntPtr Hwnd)
        {
            StringBuilder Str = new StringBuilder(256);
            Win32.GetWindowText(Hwnd, Str, 256);
            return Str.ToString().Trim();
        }
        private string GetWindowClass(IntPtr Hwnd)
        {
            StringBuilder Str = new StringBuilder(256);
            Win32.RealGetWindowClass(Hwnd, Str, 256);
            return Str.ToString();
        }

	#region CBT消息

		private void _GlobalHooks_CbtActivate(IntPtr Handle)
		{
                // Hook events are raised from WndProc, so handlers run on the UI thread and may
                // touch controls. This sleep stalls the form for 200 ms on each activation.
                Thread.Sleep(200);
                dealWnd(Handle);
                lblCBTHookState.Text = "钩子状态：已加载";
		}

		private void _GlobalHooks_CbtCreateWindow(IntPtr Handle)
		{
                dealWnd(Handle);
                lblCBTHookState.Text = "钩子状态：已加载";
		}
        //处理

        private void dealWnd(IntPtr Handle)
        {
            // Titles are read with a 100-character buffer, the same as in MouseLL_MouseMove. Keep
            // the two equal so that titles captured with the crosshair compare with titles read
            // here.
            StringBuilder strTitle = new StringBuilder(100);
            Win32.GetWindowText(Handle, strTitle, 100);
            string wndClass = GetWindowClass(Handle);
            string wndTitle = strTitle.ToString().Trim();
            foreach (ListViewItem lvItem in lvwBlockList.Items)
            {
                    // A window matches an entry when both title and class equal it, or when the
                    // entry leaves one field empty and the other field equals the window's. An
                    // entry with both fields empty would match every untitled window, which is why
                    // addBlockList refuses one.
                    if (lvItem.SubItems["WindowTitle"].Text == wndTitle && lvItem.SubItems["WindowClassName"].Text == wndClass ||
                    (lvItem.SubItems["WindowTitle"].Text == wndTitle && lvItem.SubItems["WindowClassName"].Text == "") ||
                    (lvItem.SubItems["WindowTitle"].Text == "" && lvItem.SubItems["WindowClassName"].Text == wndClass))//这样可以做到类名或者是标题相同，就可以干掉窗体
                    {
                        // Actions are looked up by their display text. If an item in
                        // checkedListBox1 is renamed, IndexOf returns -1 and GetItemChecked
                        // throws.
                        if (checkedListBox1.GetItemChecked(checkedListBox1.Items.IndexOf("发送关闭消息")))
                        {
                            // Child windows get WM_CLOSE before their parent does. PostMessage
                            // only queues the message, so closing is not complete when this
                            // returns.
                            Win32.EnumChildWindows(Handle, new CallBack(enumChildwindowsCallBack), 1);
                            Win32.PostMessage(Handle, Win32.WM_CLOSE, 0, 0);
                        }
                        if (checkedListBox1.GetItemChecked(checkedListBox1.Items.IndexOf("野蛮杀死进程")))
                        {
                            uint pid = 0;
                            IntPtr hProcess = IntPtr.Zero;

                            //获得进程ID，并判断窗口是否成功获得进程ID
                            Win32.GetWindowThreadProcessId(Handle, ref pid);
                            // A process id of 0 means none was found for this window.
                            if (pid != 0)
                            {
                                //通过获得的进程ID获得一个进程对象
                                hProcess = Win32.OpenProcess(Win32.PROCESS_ALL_ACCESS, 0, pid);

                                //如果成功，则强制杀死对应的进程
                                if (hProcess.ToInt32() != 0)
                                {
                                    Win32.TerminateProcess(hProcess, 1);//这个是具体干正
                                    Win32.CloseHandle(hProcess);
                                }
                            }
                        }
                        if (checkedListBox1.GetItemChecked(checkedListBox1.Items.IndexOf("模拟鼠标点击")))
                        {
                            if (Win32.IsWindowVisible(Handle))//处理者个窗口
                            {
                                RECT rct = new RECT();
                                Win32.GetWindowRect(Handle, ref rct);
                                //以下这个把窗口移动到副窗口，是为了使用下边的代码卡死那个窗口。已知原理：应该是那个窗口置顶，就卡住了，无法自动退出
                                Win32.SetWindowPos(Handle, -1, 0, 0, rct.Width(), rct.Height(), 40);
                                POINT pt = new POINT();
                                Win32.GetCursorPos(ref pt);
                                // The click is sent only if the point really belongs to this
                                // window. Handles are compared by their numeric value.
                                if (Win32.WindowFromPoint(new Point(rct.Width() - 10, 10)).ToString() == Handle.ToString())
                                {
                                    Win32.SetCursorPos(rct.Width() - 10, 10);
                                    Win32.mouse_event(Win32.MouseEventFlag.LeftDown, 0, 0, 0, IntPtr.Zero);
                                    Win32.mouse_event(Win32.MouseEventFlag.LeftUp, 0, 0, 0, IntPtr.Zero);

                                    // Puts the cursor back where the user had it before the
                                    // simulated click.
                                    Win32.SetCursorPos(pt.x, pt.y);
                                    myReFresh(Win32.GetDesktopWindow());//刷新整个桌面，我最想要的效果是刷新弹窗所在的区域，类似MouseMove手动刷新
                                }
                                // Returns after any visible match in click mode, even when no
                                // click was sent. The remaining entries are not checked for this
                                // window.
                                return;
                            }
                        }
                    }
            }
        }

                public bool enumChildwindowsCallBack(IntPtr hwnd, IntPtr lParam)
                {
                    // Returning true keeps the enumeration going through all child windows.
                    Win32.PostMessage(hwnd, Win32.WM_CLOSE, 0, 0);
                    return true;
                }
           public void postWmCloseMessage(IntPtr handle)
           {
               Win32.PostMessage(handle, Win32.WM_CLOSE, 0, 0);
           }
            private void _GlobalHooks_CbtDestroyWindow(IntPtr Handle)
            {
            }

	#endregion

	#region MouseLL

		private void MouseLL_MouseMove(object sender, MouseEventArgs e)
		{
			LblMouse.Text = "鼠标位置： " + e.X + ", " + e.Y;
			if(boolGetForm)
			{

                Point pt = new Point(e.X, e.Y);
                StringBuilder strTitle = new StringBuilder(255);
                IntPtr hwnd = Win32.WindowFromPoint(pt);

                // Only the first 99 title characters are read, even though the buffer holds 255.
                Win32.GetWindowText(hwnd, strTitle, 100);//取得窗体标题
                string wndTitle = strTitle.ToString().Trim();
                string wndClass = GetWindowClass(hwnd);

                // Repaints only when the hovered window changes, so the frame is not redrawn on
                // every move. On the first move the old handle is set to the new one, so the
                // refresh just repaints that window.
                if (hwndOld == System.IntPtr.Zero || hwnd != hwndOld)
                {
                    if (hwndOld == System.IntPtr.Zero)
                    {
                        hwndOld = hwnd;
                    }
                    // Repainting the previous window erases its red frame before the new window is
                    // framed.
                    myReFresh(hwndOld);
                    hwndOld = hwnd;
                    Highlight(hwnd);//主要的功能
                    lblWndHandle.Text = hwnd.ToString();
                    txtWindowClassName.Text = wndClass;
                    txtWindowTitle.Text = wndTitle;
                  
                }
			}
		}
        private void myReFresh(IntPtr hwnd)
        {
            Win32.InvalidateRect(hwnd, IntPtr.Zero, true);
            Win32.UpdateWindow(hwnd);
            Win32.RedrawWindow(hwnd, IntPtr.Zero, IntPtr.Zero, 1409);
        }
        private void picShiZi_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            boolGetForm = true;
            // The cross cursor is loaded at the first press and kept for the later ones.
            if (cursorShiZi == null)
                cursorShiZi = new Cursor("CursorShiZi.cur");
            this.Cursor = cursorShiZi;
        }
        private void picShiZi_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            boolGetForm = false;

            this.Cursor = Cursors.Default;
            // Erases the last highlight frame.
            myReFresh(hwndOld);
            // Resets the handle so the next drag starts without a previous window.
            hwndOld = System.IntPtr.Zero;

        }
        private void picShiZi_Paint(object sender, PaintEventArgs e)
        {
            drawCross(e.Graphics, 15, 15);
        }
        private void drawCross(Graphics g, int x, int y)
        {
            Pen p = new Pen(Color.Green, 2.0F);//十字的颜色
            // A 29-pixel circle centered at (15,15) fits inside the 33-pixel picture box.
            g.DrawEllipse(p, x - 15, y - 15, 29, 29);//整个圆形
            g.DrawLine(p, x, y - 15, x, y + 15);
            g.DrawLine(p, x - 15, y, x + 15, y);
            p.Dispose();
        }
        private void Highlight(IntPtr hWnd)
        {
            RECT rct;
            rct = new RECT();
            Win32.GetWindowRect(hWnd, ref rct);//在整个桌面的位置

            IntPtr hDC = Win32.GetWindowDC(hWnd);
            if (hDC != System.IntPtr.Zero)
            {
                using (Pen p = new Pen(Color.Red, 2))
                {
                    using (Graphics g = Graphics.FromHdc(hDC))
                    {
                        // Window DC coordinates start at the window's own top-left corner, frame
                        // included. Subtracting 2 keeps the 2-pixel pen inside; a 300x200 window
                        // gets a 298x198 rectangle.
                        g.DrawRectangle(p, 0, 0, (rct.right - rct.left - 2), (rct.bottom - rct.top - 2));
                    }
                }
            }

            Win32.ReleaseDC(hWnd, hDC);
        }

	#endregion

        private void btnAddBlockList_Click(object sender, EventArgs e)
        {
            addBlockList(txtWindowTitle.Text, txtWindowClassName.Text);
        }
        private void addBlockList(string strWindowTitle, string strWindowClassName)
        {
            // Both fields empty would make an entry that matches every untitled window.
            if (strWindowClassName == "" && strWindowTitle == "")
                return;
            ListViewItem lvItem = new ListViewItem();
            ListViewItem.ListViewSubItem lvSubItem0 = new ListViewItem.ListViewSubItem();
            lvSubItem0.Name = "WindowTitle";
            lvSubItem0.Text = strWindowTitle;
            ListViewItem.ListViewSubItem lvSubItem1 = new ListViewItem.ListViewSubItem();
            lvSubItem1.Name = "WindowClassName";
            lvSubItem1.Text = strWindowClassName;
            // Subitem 0 is replaced so that the item's own text carries the name "WindowTitle".
            // dealWnd and saveBlockListXml find subitems by these names, and a missing name makes
            // SubItems[name] return null.
            lvItem.SubItems[0] = lvSubItem0;
            lvItem.SubItems.Add(lvSubItem1);
            lvwBlockList.Items.Add(lvItem);
        }
        private void btnRemoveBlockList_Click(object sender, EventArgs e)
        {
            if (lvwBlockList.SelectedIndices.Count > 0)
            {
                // MultiSelect is off, so at most one index is selected.
                lvwBlockList.Items.RemoveAt(lvwBlockList.SelectedIndices[0]);
            }
            else
            {
                MessageBox.Show("您没有选择项目");
            }
        }
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(linkLabel1.Text);
        }
        protected override void DestroyHandle()
        {
            // Saves run before the base call, while the list and check boxes still hold their
            // values. The tray's close item goes through here as well.
            saveBlockListXml();
            saveConfigXML();
            base.DestroyHandle();

        }


        private void saveBlockListXml()
        {
                    XmlDocument xml = new XmlDocument();
                    XmlElement blockListNode = xml.CreateElement("BlockList");//创建根节点
                    xml.AppendChild(blockListNode);
                    foreach (ListViewItem lvItem in lvwBlockList.Items)
                    { //遍历集合中ListViewItem项目信息
                        // 创建子节点
                        XmlElement windowInfo = xml.CreateElement("WindowInfo");
                        blockListNode.AppendChild(windowInfo);

                        // Checks the name, then writes by position: index 0 is the title and index
                        // 1 is the class.
                        if (lvItem.SubItems.ContainsKey("WindowTitle"))
                        {
                            XmlElement title = xml.CreateElement("WindowTitle");   //创建该子节点的叶子节点
                            windowInfo.AppendChild(title);
                            XmlNode titleContent = xml.CreateTextNode(lvItem.SubItems[0].Text);  //根据ListViewItem 给叶子节点赋值               
                            title.AppendChild(titleContent);
                        }
                        if (lvItem.SubItems.ContainsKey("WindowClassName"))
                        {
                            XmlElement className = xml.CreateElement("WindowClassName");
                            windowInfo.AppendChild(className);
                            XmlNode classNameContent = xml.CreateTextNode(lvItem.SubItems[1].Text);
                            className.AppendChild(classNameContent);
                        }
                    }
                    xml.Save("WindowBlockList.xml");                      
        }
        public void saveConfigXML()
        {
                     XmlDocument xml = new XmlDocument();
                    XmlElement ConfigNode = xml.CreateElement("Config");//创建根节点
                    xml.AppendChild(ConfigNode);

                    //启动后最小化
                    XmlElement isMinAfterStart = xml.CreateElement("MinAfterStart");
                    ConfigNode.AppendChild(isMinAfterStart);
                    XmlNode isMinAfterStartContent = xml.CreateTextNode(this.checkBoxMinAfterStart.Checked.ToString());
                    isMinAfterStart.AppendChild(isMinAfterStartContent);

                    //不显示在任务栏中
                    XmlElement isNotTaskBar = xml.CreateElement("NotTaskBar");
                    ConfigNode.AppendChild(isNotTaskBar);
                    XmlNode isNotTaskBarContent = xml.CreateTextNode(this.checkBoxNotTaskBar.Checked.ToString());
                    isNotTaskBar.AppendChild(isNotTaskBarContent);
                    //处理方式
                    XmlElement isSendWMClose = xml.CreateElement("isSendWMClose");
                    ConfigNode.AppendChild(isSendWMClose);
                    // Settings are stored by item position: 0 发送关闭消息, 1 模拟鼠标点击, 2 野蛮杀死进程,
                    // the order of the designer's list; loadConfigXML uses the same indices.
                    XmlNode isSendWMCloseContent = xml.CreateTextNode(this.checkedListBox1.GetItemChecked(0).ToString());
                    isSendWMClose.AppendChild(isSendWMCloseContent);

                    XmlElement isKillProcess = xml.CreateElement("isKillProcess");
                    ConfigNode.AppendChild(isKillProcess);
                    XmlNode isKillProcessContent = xml.CreateTextNode(this.checkedListBox1.GetItemChecked(2).ToString());
                    isKillProcess.AppendChild(isKillProcessContent);

                    XmlElement isMouse_Event = xml.CreateElement("isMouse_Event");
                    ConfigNode.AppendChild(isMouse_Event);
                    XmlNode isMouse_EventContent = xml.CreateTextNode(this.checkedListBox1.GetItemChecked(1).ToString());
                    isMouse_Event.AppendChild(isMouse_EventContent);

                    //自动枚举设置
                    XmlElement EnumWindowsAfterProcessStart = xml.CreateElement("isEnumWindowsAfterProcessStart");
                    ConfigNode.AppendChild(EnumWindowsAfterProcessStart);
                    XmlNode isEnumWindowsAfterProcessStartContent = xml.CreateTextNode(this.chkEnumWindowsAfterProcessStart.Checked.ToString());
                    EnumWindowsAfterProcessStart.AppendChild(isEnumWindowsAfterProcessStartContent);

                    //自动钩子设置
                    XmlElement isHookAfterProcessStart = xml.CreateElement("isHookAfterProcessStart");
                    ConfigNode.AppendChild(isHookAfterProcessStart);
                    XmlNode isHookAfterProcessStartContent = xml.CreateTextNode(this.chkHookAfterProcessStart.Checked.ToString());
                    isHookAfterProcessStart.AppendChild(isHookAfterProcessStartContent);
                    
                    //枚举速率
                    XmlElement EnumWindowsSpeed = xml.CreateElement("EnumWindowsSpeed");
                    ConfigNode.AppendChild(EnumWindowsSpeed);
                    XmlNode EnumWindowsSpeedContent = xml.CreateTextNode(this.txtEnumWindowSpeed.Text);
                    EnumWindowsSpeed.AppendChild(EnumWindowsSpeedContent);

                    xml.Save("config.xml");                  
        }

        public void loadConfigXML()
        {        
            if (!System.IO.File.Exists("config.xml"))
                return;    
            XmlDocument xml = new XmlDocument();
            xml.Load("config.xml");      
            //取得根节点下的所有子节点
            foreach (XmlElement config in xml.FirstChild.ChildNodes)//取出「Config」下的各项设置
            {
                switch (config.Name)
                {
                    case "MinAfterStart":
                        // Compares against the text that bool.ToString writes, so only "True"
                        // counts.
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.checkBoxMinAfterStart.Checked = true;
                            // When NotTaskBar is also checked, this minimize raises Resize, which
                            // hides the form.
                            WindowState = FormWindowState.Minimized;
                        }
                        break;
                    case "NotTaskBar":
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.checkBoxNotTaskBar.Checked = true;
                            this.ShowInTaskbar = false;
                        }
                        break;
                    case "isSendWMClose":
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.checkedListBox1.SetItemChecked(0, true);
                        }
                        break;
                    case "isKillProcess":
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.checkedListBox1.SetItemChecked(2, true);
                        }
                        break;
                    case "isMouse_Event":
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.checkedListBox1.SetItemChecked(1, true);
                        }
                        break;
                    case "isEnumWindowsAfterProcessStart":
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.chkEnumWindowsAfterProcessStart.Checked = true;
                            this.tmrEnumWindows.Start();
                            this.lblEnumWindowsState.Text = "枚举状态：枚举窗体进行中";
                        }
                        break;
                    case "isHookAfterProcessStart":
                        if (config.FirstChild.InnerText == true.ToString())
                        {
                            this.chkHookAfterProcessStart.Checked = true;
                            this._GlobalHooks.CBT.Start();
                        }
                        break;
                    case "EnumWindowsSpeed":
                        // Setting Text raises TextChanged, which updates the timer interval even
                        // if the timer was already started above.
                        this.txtEnumWindowSpeed.Text = config.InnerText;
                        break;
                }
            }  
        }
           

        private void loadBlockListXml()
        {
            if (!System.IO.File.Exists("WindowBlockList.xml"))
                return;          
            XmlDocument xml = new XmlDocument();
            xml.Load("WindowBlockList.xml");
           
            // A WindowInfo without a title or class child leaves that field empty, so it matches
            // as a wildcard in dealWnd.
            foreach (XmlElement windowinfo in xml.GetElementsByTagName("WindowInfo"))//取出「WindowInfo」窗体信息
            {
                    System.Collections.IEnumerator ie = windowinfo.GetEnumerator();
                    XmlElement element;
                    ListViewItem lvItem = new ListViewItem();
                    ListViewItem.ListViewSubItem lvSubItem0 = new ListViewItem.ListViewSubItem();
                    lvSubItem0.Name = "WindowTitle";
                    lvSubItem0.Text = "";
                    ListViewItem.ListViewSubItem lvSubItem1 = new ListViewItem.ListViewSubItem();
                    lvSubItem1.Name = "WindowClassName";
                    lvSubItem1.Text = "";
                    while (ie.MoveNext())
                    {
                        element = (XmlElement)ie.Current;

                        if (element.LocalName == "WindowTitle")
                        {
                            if (element.HasChildNodes)
                            {
                                // FirstChild is the text node; an empty element has no children
                                // and keeps "".
                                lvSubItem0.Text = element.FirstChild.Value;
                            };
                        }
                        else if (element.LocalName == "WindowClassName")
                        {
                            if (element.HasChildNodes)
                            {
                                lvSubItem1.Text = element.FirstChild.Value;
                            };
                        }
                    }
                    lvItem.SubItems[0] = lvSubItem0;
                    lvItem.SubItems.Add(lvSubItem1);
                    lvwBlockList.Items.Add(lvItem);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            addBlockList("", txtWindowClassName.Text);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            addBlockList(txtWindowTitle.Text, "");
        }

        private void btnStartEnumWindows_Click(object sender, EventArgs e)
        {
            this.tmrEnumWindows.Start();
            this.lblEnumWindowsState.Text = "枚举状态：枚举窗体进行中";
        }

        private void btnStopEnumWindows_Click(object sender, EventArgs e)
        {
            this.tmrEnumWindows.Stop();
            this.lblEnumWindowsState.Text = "枚举状态：结束枚举";
        }
        private void tmrEnumWindows_Tick(object sender, EventArgs e)
        {           
            // EnumWindows visits top-level windows only, and every one of them goes through
            // dealWnd on each tick. The delegate is only needed for this synchronous call.
            Win32.EnumWindows(new CallBack(enumWindowsCallBack), 0);
        }
        private bool enumWindowsCallBack(IntPtr hwnd, IntPtr lParam)
        {
            dealWnd(hwnd);
            return true;
        }

        private void btnAbout_Click(object sender, EventArgs e)
        {
            AboutBox1 aboutBox1 = new AboutBox1();
            aboutBox1.ShowDialog();
        }
        private void btnAdvertisement_Click(object sender, EventArgs e)
        {
            frmAdvertisement frmAdvertisement = new frmAdvertisement();
            frmAdvertisement.Show();

        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            // Double-clicking the tray icon toggles between normal and minimized; the form is
            // shown first so that a hidden form can be restored.
            if(this.WindowState==FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else if (this.WindowState == FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Minimized;
            }
            this.Activate();
        }

        private void frame1_Resize(object sender, EventArgs e)
        {
            // Hides the form only when it is minimized and the taskbar option is on, which leaves
            // only the tray icon.
            if (checkBoxNotTaskBar.Checked && WindowState == FormWindowState.Minimized)
            {
                this.Hide();
            }
        }

        private void frame1_Load(object sender, EventArgs e)
        {

        }

        private void checkBoxAutoStart_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxAutoStart.Checked&&!System.IO.File.Exists("弹窗防火墙.lnk"))
            {
                MessageBox.Show("开机自启动设置出错，请在本程序目录新建一个指向本程序的快捷方式，快捷方式文件名为“弹窗防火墙”，开机自启动是靠这个来实现的。");
            }
        }
        public bool setRegeditItem(string key, string valueName, string valuevalue)
        {

            Microsoft.Win32.RegistryKey kLocalMachine = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey rkRun;
            try
            {
                rkRun = kLocalMachine.CreateSubKey(key, Microsoft.Win32.RegistryKeyPermissionCheck.Default);
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            rkRun.SetValue(valueName, valuevalue);
            rkRun.Close();
            kLocalMachine.Close();
            return true;
        }


        public bool delRegeditItem(string key, string valueName)
        {

            Microsoft.Win32.RegistryKey kLocalMachine = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey rkRun = kLocalMachine.OpenSubKey(key, true);
            if (rkRun == null)
                return true;
            rkRun.DeleteValue(valueName, false);
            rkRun.Close();
            kLocalMachine.Close();
            return true;
        }

        private void 打开窗体ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
        }

        private void 最小化ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void 关闭程序ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DestroyHandle();
        }

        private void txtEnumWindowSpeed_KeyPress(object sender, KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Allows digits and backspace (char 8). Pasted text can still get through, so
            // TextChanged validates again.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;    
        }

        private void txtEnumWindowSpeed_TextChanged(object sender, EventArgs e)
        {
            int interval;
            // Empty, zero or non-numeric text keeps the previous interval; "200" sets 200 ms.
            if (Int32.TryParse(txtEnumWindowSpeed.Text, out interval) && interval > 0)
            {
                this.tmrEnumWindows.Interval = interval;
            }
        }

        private void checkBoxNotTaskBar_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxNotTaskBar.Checked)
                ShowInTaskbar = false;
            else
                ShowInTaskbar = true;
        }

        private void MouseLL_MouseUp(object sender, MouseEventArgs e)
        {
            // The low-level hook sees a button release anywhere on screen, so dragging ends even
            // when the release happens outside picShiZi.
            boolGetForm = false;

            hwndOld = System.IntPtr.Zero;

            this.Cursor = Cursors.Default;
        }

    }
}
