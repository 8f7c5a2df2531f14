using System.Windows.Forms;
using SeeSharpTools.JY.GUI;
namespace SMTriggerTool
{
    partial class Mainform
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lbTrig = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbSM = new System.Windows.Forms.ComboBox();
            this.btReadRoute = new System.Windows.Forms.Button();
            this.cbPXITrigCfg0 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg1 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg2 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg3 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg4 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg5 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg6 = new System.Windows.Forms.ComboBox();
            this.cbPXITrigCfg7 = new System.Windows.Forms.ComboBox();
            this.cbTrigCfg = new System.Windows.Forms.ComboBox();
            this.isPXITrig7 = new IndustrySwitch();
            this.isPXITrig6 = new IndustrySwitch();
            this.isPXITrig5 = new IndustrySwitch();
            this.isPXITrig4 = new IndustrySwitch();
            this.isPXITrig2 = new IndustrySwitch();
            this.isPXITrig3 = new IndustrySwitch();
            this.isPXITrig1 = new IndustrySwitch();
            this.isPXITrig0 = new IndustrySwitch();
            this.isTRIG = new IndustrySwitch();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(130, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(233, 234);
            this.panel1.TabIndex = 1;
            // 
            // lbTrig
            // 
            this.lbTrig.AutoSize = true;
            this.lbTrig.Location = new System.Drawing.Point(95, 150);
            this.lbTrig.Name = "lbTrig";
            this.lbTrig.Size = new System.Drawing.Size(29, 12);
            this.lbTrig.TabIndex = 2;
            this.lbTrig.Text = "TRIG";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(369, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "PXI_Trig0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(369, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "PXI_Trig1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(369, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "PXI_Trig2";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(369, 130);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "PXI_Trig3";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(369, 158);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 12);
            this.label5.TabIndex = 2;
            this.label5.Text = "PXI_Trig4";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(369, 186);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 12);
            this.label6.TabIndex = 2;
            this.label6.Text = "PXI_Trig5";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(369, 214);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 12);
            this.label7.TabIndex = 2;
            this.label7.Text = "PXI_Trig6";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(369, 242);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 2;
            this.label8.Text = "PXI_Trig7";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(46, 16);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 2;
            this.label10.Text = "SystemModule";
            // 
            // cbSM
            // 
            this.cbSM.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSM.FormattingEnabled = true;
            this.cbSM.Location = new System.Drawing.Point(130, 12);
            this.cbSM.Name = "cbSM";
            this.cbSM.Size = new System.Drawing.Size(323, 20);
            this.cbSM.TabIndex = 3;
            this.cbSM.SelectedIndexChanged += new System.EventHandler(this.cbSM_SelectedIndexChanged);
            // 
            // btReadRoute
            // 
            this.btReadRoute.Location = new System.Drawing.Point(463, 8);
            this.btReadRoute.Name = "btReadRoute";
            this.btReadRoute.Size = new System.Drawing.Size(111, 26);
            this.btReadRoute.TabIndex = 6;
            this.btReadRoute.Text = "Read Route";
            this.btReadRoute.UseVisualStyleBackColor = true;
            this.btReadRoute.Click += new System.EventHandler(this.btReadRoute_Click);
            // 
            // cbPXITrigCfg0
            // 
            this.cbPXITrigCfg0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg0.FormattingEnabled = true;
            this.cbPXITrigCfg0.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg0.Location = new System.Drawing.Point(459, 41);
            this.cbPXITrigCfg0.Name = "cbPXITrigCfg0";
            this.cbPXITrigCfg0.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg0.TabIndex = 3;
            this.cbPXITrigCfg0.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg1
            // 
            this.cbPXITrigCfg1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg1.FormattingEnabled = true;
            this.cbPXITrigCfg1.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg1.Location = new System.Drawing.Point(459, 69);
            this.cbPXITrigCfg1.Name = "cbPXITrigCfg1";
            this.cbPXITrigCfg1.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg1.TabIndex = 3;
            this.cbPXITrigCfg1.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg2
            // 
            this.cbPXITrigCfg2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg2.FormattingEnabled = true;
            this.cbPXITrigCfg2.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg2.Location = new System.Drawing.Point(459, 97);
            this.cbPXITrigCfg2.Name = "cbPXITrigCfg2";
            this.cbPXITrigCfg2.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg2.TabIndex = 3;
            this.cbPXITrigCfg2.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg3
            // 
            this.cbPXITrigCfg3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg3.FormattingEnabled = true;
            this.cbPXITrigCfg3.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg3.Location = new System.Drawing.Point(459, 125);
            this.cbPXITrigCfg3.Name = "cbPXITrigCfg3";
            this.cbPXITrigCfg3.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg3.TabIndex = 3;
            this.cbPXITrigCfg3.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg4
            // 
            this.cbPXITrigCfg4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg4.FormattingEnabled = true;
            this.cbPXITrigCfg4.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg4.Location = new System.Drawing.Point(459, 153);
            this.cbPXITrigCfg4.Name = "cbPXITrigCfg4";
            this.cbPXITrigCfg4.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg4.TabIndex = 3;
            this.cbPXITrigCfg4.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg5
            // 
            this.cbPXITrigCfg5.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg5.FormattingEnabled = true;
            this.cbPXITrigCfg5.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg5.Location = new System.Drawing.Point(459, 181);
            this.cbPXITrigCfg5.Name = "cbPXITrigCfg5";
            this.cbPXITrigCfg5.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg5.TabIndex = 3;
            this.cbPXITrigCfg5.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg6
            // 
            this.cbPXITrigCfg6.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg6.FormattingEnabled = true;
            this.cbPXITrigCfg6.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg6.Location = new System.Drawing.Point(459, 209);
            this.cbPXITrigCfg6.Name = "cbPXITrigCfg6";
            this.cbPXITrigCfg6.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg6.TabIndex = 3;
            this.cbPXITrigCfg6.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbPXITrigCfg7
            // 
            this.cbPXITrigCfg7.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPXITrigCfg7.FormattingEnabled = true;
            this.cbPXITrigCfg7.Items.AddRange(new object[] {
            "None",
            "From<-TRIG",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbPXITrigCfg7.Location = new System.Drawing.Point(459, 237);
            this.cbPXITrigCfg7.Name = "cbPXITrigCfg7";
            this.cbPXITrigCfg7.Size = new System.Drawing.Size(115, 20);
            this.cbPXITrigCfg7.TabIndex = 3;
            this.cbPXITrigCfg7.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // cbTrigCfg
            // 
            this.cbTrigCfg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTrigCfg.FormattingEnabled = true;
            this.cbTrigCfg.Items.AddRange(new object[] {
            "None",
            "From<-PXI_Trig0",
            "From<-PXI_Trig1",
            "From<-PXI_Trig2",
            "From<-PXI_Trig3",
            "From<-PXI_Trig4",
            "From<-PXI_Trig5",
            "From<-PXI_Trig6",
            "From<-PXI_Trig7",
            "SoftwareIN",
            "SoftwareOUT"});
            this.cbTrigCfg.Location = new System.Drawing.Point(3, 175);
            this.cbTrigCfg.Name = "cbTrigCfg";
            this.cbTrigCfg.Size = new System.Drawing.Size(121, 20);
            this.cbTrigCfg.TabIndex = 3;
            this.cbTrigCfg.SelectedIndexChanged += new System.EventHandler(this.trigCfg_SelectedIndexChanged);
            // 
            // isPXITrig7
            // 
            this.isPXITrig7.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig7.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig7.Location = new System.Drawing.Point(432, 234);
            this.isPXITrig7.Name = "isPXITrig7";
            this.isPXITrig7.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig7.OffText = "OFF";
            this.isPXITrig7.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig7.OnText = "ON";
            this.isPXITrig7.ShowText = false;
            this.isPXITrig7.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig7.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig7.TabIndex = 4;
            this.isPXITrig7.Value = false;
            this.isPXITrig7.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig6
            // 
            this.isPXITrig6.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig6.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig6.Location = new System.Drawing.Point(432, 206);
            this.isPXITrig6.Name = "isPXITrig6";
            this.isPXITrig6.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig6.OffText = "OFF";
            this.isPXITrig6.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig6.OnText = "ON";
            this.isPXITrig6.ShowText = false;
            this.isPXITrig6.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig6.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig6.TabIndex = 4;
            this.isPXITrig6.Value = false;
            this.isPXITrig6.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig5
            // 
            this.isPXITrig5.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig5.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig5.Location = new System.Drawing.Point(432, 178);
            this.isPXITrig5.Name = "isPXITrig5";
            this.isPXITrig5.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig5.OffText = "OFF";
            this.isPXITrig5.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig5.OnText = "ON";
            this.isPXITrig5.ShowText = false;
            this.isPXITrig5.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig5.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig5.TabIndex = 4;
            this.isPXITrig5.Value = false;
            this.isPXITrig5.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig4
            // 
            this.isPXITrig4.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig4.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig4.Location = new System.Drawing.Point(432, 150);
            this.isPXITrig4.Name = "isPXITrig4";
            this.isPXITrig4.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig4.OffText = "OFF";
            this.isPXITrig4.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig4.OnText = "ON";
            this.isPXITrig4.ShowText = false;
            this.isPXITrig4.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig4.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig4.TabIndex = 4;
            this.isPXITrig4.Value = false;
            this.isPXITrig4.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig2
            // 
            this.isPXITrig2.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig2.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig2.Location = new System.Drawing.Point(432, 94);
            this.isPXITrig2.Name = "isPXITrig2";
            this.isPXITrig2.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig2.OffText = "OFF";
            this.isPXITrig2.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig2.OnText = "ON";
            this.isPXITrig2.ShowText = false;
            this.isPXITrig2.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig2.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig2.TabIndex = 4;
            this.isPXITrig2.Value = false;
            this.isPXITrig2.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig3
            // 
            this.isPXITrig3.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig3.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig3.Location = new System.Drawing.Point(432, 122);
            this.isPXITrig3.Name = "isPXITrig3";
            this.isPXITrig3.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig3.OffText = "OFF";
            this.isPXITrig3.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig3.OnText = "ON";
            this.isPXITrig3.ShowText = false;
            this.isPXITrig3.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig3.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig3.TabIndex = 4;
            this.isPXITrig3.Value = false;
            this.isPXITrig3.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig1
            // 
            this.isPXITrig1.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig1.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig1.Location = new System.Drawing.Point(432, 66);
            this.isPXITrig1.Name = "isPXITrig1";
            this.isPXITrig1.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig1.OffText = "OFF";
            this.isPXITrig1.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig1.OnText = "ON";
            this.isPXITrig1.ShowText = false;
            this.isPXITrig1.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig1.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig1.TabIndex = 4;
            this.isPXITrig1.Value = false;
            this.isPXITrig1.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isPXITrig0
            // 
            this.isPXITrig0.BackColor = System.Drawing.Color.Transparent;
            this.isPXITrig0.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isPXITrig0.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isPXITrig0.Location = new System.Drawing.Point(432, 38);
            this.isPXITrig0.Name = "isPXITrig0";
            this.isPXITrig0.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig0.OffText = "OFF";
            this.isPXITrig0.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isPXITrig0.OnText = "ON";
            this.isPXITrig0.ShowText = false;
            this.isPXITrig0.Size = new System.Drawing.Size(21, 24);
            this.isPXITrig0.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isPXITrig0.TabIndex = 4;
            this.isPXITrig0.Value = false;
            this.isPXITrig0.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // isTRIG
            // 
            this.isTRIG.BackColor = System.Drawing.Color.Transparent;
            this.isTRIG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.isTRIG.Interacton = IndustrySwitch.InteractionStyle.SwitchWhenPressed;
            this.isTRIG.Location = new System.Drawing.Point(71, 145);
            this.isTRIG.Name = "isTRIG";
            this.isTRIG.OffColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isTRIG.OffText = "OFF";
            this.isTRIG.OnColor = System.Drawing.Color.FromArgb(((int)(((byte)(154)))), ((int)(((byte)(180)))), ((int)(((byte)(205)))));
            this.isTRIG.OnText = "ON";
            this.isTRIG.ShowText = false;
            this.isTRIG.Size = new System.Drawing.Size(21, 24);
            this.isTRIG.Style = IndustrySwitch.SwitchStyles.Vertical;
            this.isTRIG.TabIndex = 4;
            this.isTRIG.Value = false;
            this.isTRIG.ValueChanged += new System.EventHandler(this.sw_ValueChanged);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Mainform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 283);
            this.Controls.Add(this.btReadRoute);
            this.Controls.Add(this.isPXITrig7);
            this.Controls.Add(this.isPXITrig6);
            this.Controls.Add(this.isPXITrig5);
            this.Controls.Add(this.isPXITrig4);
            this.Controls.Add(this.isPXITrig2);
            this.Controls.Add(this.isPXITrig3);
            this.Controls.Add(this.isPXITrig1);
            this.Controls.Add(this.isPXITrig0);
            this.Controls.Add(this.isTRIG);
            this.Controls.Add(this.cbTrigCfg);
            this.Controls.Add(this.cbPXITrigCfg7);
            this.Controls.Add(this.cbPXITrigCfg6);
            this.Controls.Add(this.cbPXITrigCfg5);
            this.Controls.Add(this.cbPXITrigCfg4);
            this.Controls.Add(this.cbPXITrigCfg3);
            this.Controls.Add(this.cbPXITrigCfg2);
            this.Controls.Add(this.cbPXITrigCfg1);
            this.Controls.Add(this.cbPXITrigCfg0);
            this.Controls.Add(this.cbSM);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbTrig);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(600, 322);
            this.MinimumSize = new System.Drawing.Size(600, 322);
            this.Name = "Mainform";
            this.Text = "System Module Trigger Tool";
            this.Load += new System.EventHandler(this.Mainform_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Mainform_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Panel panel1;
        private Label lbTrig;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label10;
        private ComboBox cbSM;
        private IndustrySwitch isTRIG;
        private IndustrySwitch isPXITrig0;
        private IndustrySwitch isPXITrig1;
        private IndustrySwitch isPXITrig2;
        private IndustrySwitch isPXITrig3;
        private IndustrySwitch isPXITrig4;
        private IndustrySwitch isPXITrig5;
        private IndustrySwitch isPXITrig6;
        private IndustrySwitch isPXITrig7;
        private Button btReadRoute;
        private ComboBox cbPXITrigCfg0;
        private ComboBox cbPXITrigCfg1;
        private ComboBox cbPXITrigCfg2;
        private ComboBox cbPXITrigCfg3;
        private ComboBox cbPXITrigCfg4;
        private ComboBox cbPXITrigCfg5;
        private ComboBox cbPXITrigCfg6;
        private ComboBox cbPXITrigCfg7;
        private ComboBox cbTrigCfg;
        private Timer timer1;
    }
}
