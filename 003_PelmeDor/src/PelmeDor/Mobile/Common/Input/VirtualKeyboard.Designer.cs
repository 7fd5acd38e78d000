namespace PelmeDor.Mobile.Common.Input
{
    partial class VirtualKeyboard
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.QWERTYPanel = new System.Windows.Forms.Panel();
            this.button15 = new System.Windows.Forms.Button();
            this.O_Button = new System.Windows.Forms.Button();
            this.SwitchModeButton = new System.Windows.Forms.Button();
            this.RETURN_Button = new System.Windows.Forms.Button();
            this.M_Button = new System.Windows.Forms.Button();
            this.N_Button = new System.Windows.Forms.Button();
            this.B_Button = new System.Windows.Forms.Button();
            this.V_Button = new System.Windows.Forms.Button();
            this.C_Button = new System.Windows.Forms.Button();
            this.X_Button = new System.Windows.Forms.Button();
            this.Z_Button = new System.Windows.Forms.Button();
            this.L_Button = new System.Windows.Forms.Button();
            this.K_Button = new System.Windows.Forms.Button();
            this.J_Button = new System.Windows.Forms.Button();
            this.H_Button = new System.Windows.Forms.Button();
            this.G_Button = new System.Windows.Forms.Button();
            this.F_Button = new System.Windows.Forms.Button();
            this.D_Button = new System.Windows.Forms.Button();
            this.S_Button = new System.Windows.Forms.Button();
            this.BS_Button = new System.Windows.Forms.Button();
            this.A_Button = new System.Windows.Forms.Button();
            this.P_Button = new System.Windows.Forms.Button();
            this.I_Button = new System.Windows.Forms.Button();
            this.U_Button = new System.Windows.Forms.Button();
            this.Y_Button = new System.Windows.Forms.Button();
            this.T_Button = new System.Windows.Forms.Button();
            this.R_Button = new System.Windows.Forms.Button();
            this.E_Button = new System.Windows.Forms.Button();
            this.W_Button = new System.Windows.Forms.Button();
            this.Q_Button = new System.Windows.Forms.Button();
            this.numericPanel = new System.Windows.Forms.Panel();
            this.button14 = new System.Windows.Forms.Button();
            this.button13 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.button11 = new System.Windows.Forms.Button();
            this.button10 = new System.Windows.Forms.Button();
            this.button0 = new System.Windows.Forms.Button();
            this.button9 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.NumericSwitchButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.clearButton = new System.Windows.Forms.Button();
            this.doneButton = new System.Windows.Forms.Button();
            this.spacebutton = new System.Windows.Forms.Button();
            this.QWERTYPanel.SuspendLayout();
            this.numericPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // QWERTYPanel
            // 
            this.QWERTYPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.QWERTYPanel.Controls.Add(this.button15);
            this.QWERTYPanel.Controls.Add(this.O_Button);
            this.QWERTYPanel.Controls.Add(this.SwitchModeButton);
            this.QWERTYPanel.Controls.Add(this.RETURN_Button);
            this.QWERTYPanel.Controls.Add(this.M_Button);
            this.QWERTYPanel.Controls.Add(this.N_Button);
            this.QWERTYPanel.Controls.Add(this.B_Button);
            this.QWERTYPanel.Controls.Add(this.V_Button);
            this.QWERTYPanel.Controls.Add(this.C_Button);
            this.QWERTYPanel.Controls.Add(this.X_Button);
            this.QWERTYPanel.Controls.Add(this.Z_Button);
            this.QWERTYPanel.Controls.Add(this.L_Button);
            this.QWERTYPanel.Controls.Add(this.K_Button);
            this.QWERTYPanel.Controls.Add(this.J_Button);
            this.QWERTYPanel.Controls.Add(this.H_Button);
            this.QWERTYPanel.Controls.Add(this.G_Button);
            this.QWERTYPanel.Controls.Add(this.F_Button);
            this.QWERTYPanel.Controls.Add(this.D_Button);
            this.QWERTYPanel.Controls.Add(this.S_Button);
            this.QWERTYPanel.Controls.Add(this.BS_Button);
            this.QWERTYPanel.Controls.Add(this.A_Button);
            this.QWERTYPanel.Controls.Add(this.P_Button);
            this.QWERTYPanel.Controls.Add(this.I_Button);
            this.QWERTYPanel.Controls.Add(this.U_Button);
            this.QWERTYPanel.Controls.Add(this.Y_Button);
            this.QWERTYPanel.Controls.Add(this.T_Button);
            this.QWERTYPanel.Controls.Add(this.R_Button);
            this.QWERTYPanel.Controls.Add(this.E_Button);
            this.QWERTYPanel.Controls.Add(this.W_Button);
            this.QWERTYPanel.Controls.Add(this.Q_Button);
            this.QWERTYPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QWERTYPanel.Location = new System.Drawing.Point(0, 0);
            this.QWERTYPanel.Name = "QWERTYPanel";
            this.QWERTYPanel.Size = new System.Drawing.Size(615, 169);
            this.QWERTYPanel.GotFocus += new System.EventHandler(this.QWERTYPanel_GotFocus);
            // 
            // button15
            // 
            this.button15.BackColor = System.Drawing.Color.Gainsboro;
            this.button15.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button15.Location = new System.Drawing.Point(392, 113);
            this.button15.Name = "button15";
            this.button15.Size = new System.Drawing.Size(50, 50);
            this.button15.TabIndex = 59;
            this.button15.Text = ".";
            this.button15.Click += new System.EventHandler(this.button14_Click);
            // 
            // O_Button
            // 
            this.O_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.O_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.O_Button.Location = new System.Drawing.Point(449, 3);
            this.O_Button.Name = "O_Button";
            this.O_Button.Size = new System.Drawing.Size(50, 50);
            this.O_Button.TabIndex = 58;
            this.O_Button.Text = "O";
            this.O_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // SwitchModeButton
            // 
            this.SwitchModeButton.BackColor = System.Drawing.Color.Gainsboro;
            this.SwitchModeButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.SwitchModeButton.Location = new System.Drawing.Point(448, 113);
            this.SwitchModeButton.Name = "SwitchModeButton";
            this.SwitchModeButton.Size = new System.Drawing.Size(77, 50);
            this.SwitchModeButton.TabIndex = 57;
            this.SwitchModeButton.Text = "123...";
            this.SwitchModeButton.Click += new System.EventHandler(this.SwitchModeButton_Click);
            // 
            // RETURN_Button
            // 
            this.RETURN_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.RETURN_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.RETURN_Button.Location = new System.Drawing.Point(532, 58);
            this.RETURN_Button.Name = "RETURN_Button";
            this.RETURN_Button.Size = new System.Drawing.Size(80, 105);
            this.RETURN_Button.TabIndex = 56;
            this.RETURN_Button.Text = "RET";
            this.RETURN_Button.Click += new System.EventHandler(this.RETURN_Button_Click);
            // 
            // M_Button
            // 
            this.M_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.M_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.M_Button.Location = new System.Drawing.Point(337, 113);
            this.M_Button.Name = "M_Button";
            this.M_Button.Size = new System.Drawing.Size(50, 50);
            this.M_Button.TabIndex = 55;
            this.M_Button.Text = "M";
            this.M_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // N_Button
            // 
            this.N_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.N_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.N_Button.Location = new System.Drawing.Point(281, 113);
            this.N_Button.Name = "N_Button";
            this.N_Button.Size = new System.Drawing.Size(50, 50);
            this.N_Button.TabIndex = 54;
            this.N_Button.Text = "N";
            this.N_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // B_Button
            // 
            this.B_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.B_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.B_Button.Location = new System.Drawing.Point(225, 113);
            this.B_Button.Name = "B_Button";
            this.B_Button.Size = new System.Drawing.Size(50, 50);
            this.B_Button.TabIndex = 53;
            this.B_Button.Text = "B";
            this.B_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // V_Button
            // 
            this.V_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.V_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.V_Button.Location = new System.Drawing.Point(169, 113);
            this.V_Button.Name = "V_Button";
            this.V_Button.Size = new System.Drawing.Size(50, 50);
            this.V_Button.TabIndex = 52;
            this.V_Button.Text = "V";
            this.V_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // C_Button
            // 
            this.C_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.C_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.C_Button.Location = new System.Drawing.Point(113, 113);
            this.C_Button.Name = "C_Button";
            this.C_Button.Size = new System.Drawing.Size(50, 50);
            this.C_Button.TabIndex = 51;
            this.C_Button.Text = "C";
            this.C_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // X_Button
            // 
            this.X_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.X_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.X_Button.Location = new System.Drawing.Point(59, 113);
            this.X_Button.Name = "X_Button";
            this.X_Button.Size = new System.Drawing.Size(50, 50);
            this.X_Button.TabIndex = 50;
            this.X_Button.Text = "X";
            this.X_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // Z_Button
            // 
            this.Z_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.Z_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.Z_Button.Location = new System.Drawing.Point(3, 113);
            this.Z_Button.Name = "Z_Button";
            this.Z_Button.Size = new System.Drawing.Size(50, 50);
            this.Z_Button.TabIndex = 49;
            this.Z_Button.Text = "Z";
            this.Z_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // L_Button
            // 
            this.L_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.L_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.L_Button.Location = new System.Drawing.Point(476, 58);
            this.L_Button.Name = "L_Button";
            this.L_Button.Size = new System.Drawing.Size(50, 50);
            this.L_Button.TabIndex = 48;
            this.L_Button.Text = "L";
            this.L_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // K_Button
            // 
            this.K_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.K_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.K_Button.Location = new System.Drawing.Point(420, 58);
            this.K_Button.Name = "K_Button";
            this.K_Button.Size = new System.Drawing.Size(50, 50);
            this.K_Button.TabIndex = 47;
            this.K_Button.Text = "K";
            this.K_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // J_Button
            // 
            this.J_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.J_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.J_Button.Location = new System.Drawing.Point(364, 58);
            this.J_Button.Name = "J_Button";
            this.J_Button.Size = new System.Drawing.Size(50, 50);
            this.J_Button.TabIndex = 46;
            this.J_Button.Text = "J";
            this.J_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // H_Button
            // 
            this.H_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.H_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.H_Button.Location = new System.Drawing.Point(308, 58);
            this.H_Button.Name = "H_Button";
            this.H_Button.Size = new System.Drawing.Size(50, 50);
            this.H_Button.TabIndex = 45;
            this.H_Button.Text = "H";
            this.H_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // G_Button
            // 
            this.G_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.G_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.G_Button.Location = new System.Drawing.Point(252, 58);
            this.G_Button.Name = "G_Button";
            this.G_Button.Size = new System.Drawing.Size(50, 50);
            this.G_Button.TabIndex = 44;
            this.G_Button.Text = "G";
            this.G_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // F_Button
            // 
            this.F_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.F_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.F_Button.Location = new System.Drawing.Point(196, 58);
            this.F_Button.Name = "F_Button";
            this.F_Button.Size = new System.Drawing.Size(50, 50);
            this.F_Button.TabIndex = 43;
            this.F_Button.Text = "F";
            this.F_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // D_Button
            // 
            this.D_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.D_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.D_Button.Location = new System.Drawing.Point(140, 58);
            this.D_Button.Name = "D_Button";
            this.D_Button.Size = new System.Drawing.Size(50, 50);
            this.D_Button.TabIndex = 42;
            this.D_Button.Text = "D";
            this.D_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // S_Button
            // 
            this.S_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.S_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.S_Button.Location = new System.Drawing.Point(85, 58);
            this.S_Button.Name = "S_Button";
            this.S_Button.Size = new System.Drawing.Size(50, 50);
            this.S_Button.TabIndex = 41;
            this.S_Button.Text = "S";
            this.S_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // BS_Button
            // 
            this.BS_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.BS_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.BS_Button.Location = new System.Drawing.Point(557, 3);
            this.BS_Button.Name = "BS_Button";
            this.BS_Button.Size = new System.Drawing.Size(55, 50);
            this.BS_Button.TabIndex = 40;
            this.BS_Button.Text = "BS";
            this.BS_Button.Click += new System.EventHandler(this.BS_Button_Click);
            // 
            // A_Button
            // 
            this.A_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.A_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.A_Button.Location = new System.Drawing.Point(29, 58);
            this.A_Button.Name = "A_Button";
            this.A_Button.Size = new System.Drawing.Size(50, 50);
            this.A_Button.TabIndex = 39;
            this.A_Button.Text = "A";
            this.A_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // P_Button
            // 
            this.P_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.P_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.P_Button.Location = new System.Drawing.Point(503, 3);
            this.P_Button.Name = "P_Button";
            this.P_Button.Size = new System.Drawing.Size(50, 50);
            this.P_Button.TabIndex = 38;
            this.P_Button.Text = "P";
            this.P_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // I_Button
            // 
            this.I_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.I_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.I_Button.Location = new System.Drawing.Point(392, 3);
            this.I_Button.Name = "I_Button";
            this.I_Button.Size = new System.Drawing.Size(50, 50);
            this.I_Button.TabIndex = 37;
            this.I_Button.Text = "I";
            this.I_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // U_Button
            // 
            this.U_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.U_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.U_Button.Location = new System.Drawing.Point(337, 3);
            this.U_Button.Name = "U_Button";
            this.U_Button.Size = new System.Drawing.Size(50, 50);
            this.U_Button.TabIndex = 36;
            this.U_Button.Text = "U";
            this.U_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // Y_Button
            // 
            this.Y_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.Y_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.Y_Button.Location = new System.Drawing.Point(281, 3);
            this.Y_Button.Name = "Y_Button";
            this.Y_Button.Size = new System.Drawing.Size(50, 50);
            this.Y_Button.TabIndex = 35;
            this.Y_Button.Text = "Y";
            this.Y_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // T_Button
            // 
            this.T_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.T_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.T_Button.Location = new System.Drawing.Point(225, 3);
            this.T_Button.Name = "T_Button";
            this.T_Button.Size = new System.Drawing.Size(50, 50);
            this.T_Button.TabIndex = 34;
            this.T_Button.Text = "T";
            this.T_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // R_Button
            // 
            this.R_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.R_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.R_Button.Location = new System.Drawing.Point(169, 3);
            this.R_Button.Name = "R_Button";
            this.R_Button.Size = new System.Drawing.Size(50, 50);
            this.R_Button.TabIndex = 33;
            this.R_Button.Text = "R";
            this.R_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // E_Button
            // 
            this.E_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.E_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.E_Button.Location = new System.Drawing.Point(113, 3);
            this.E_Button.Name = "E_Button";
            this.E_Button.Size = new System.Drawing.Size(50, 50);
            this.E_Button.TabIndex = 32;
            this.E_Button.Text = "E";
            this.E_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // W_Button
            // 
            this.W_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.W_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.W_Button.Location = new System.Drawing.Point(59, 3);
            this.W_Button.Name = "W_Button";
            this.W_Button.Size = new System.Drawing.Size(50, 50);
            this.W_Button.TabIndex = 31;
            this.W_Button.Text = "W";
            this.W_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // Q_Button
            // 
            this.Q_Button.BackColor = System.Drawing.Color.Gainsboro;
            this.Q_Button.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.Q_Button.Location = new System.Drawing.Point(4, 3);
            this.Q_Button.Name = "Q_Button";
            this.Q_Button.Size = new System.Drawing.Size(50, 50);
            this.Q_Button.TabIndex = 30;
            this.Q_Button.Text = "Q";
            this.Q_Button.Click += new System.EventHandler(this.QWERTY_Click);
            // 
            // numericPanel
            // 
            this.numericPanel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.numericPanel.Controls.Add(this.button14);
            this.numericPanel.Controls.Add(this.button13);
            this.numericPanel.Controls.Add(this.button12);
            this.numericPanel.Controls.Add(this.button11);
            this.numericPanel.Controls.Add(this.button10);
            this.numericPanel.Controls.Add(this.button0);
            this.numericPanel.Controls.Add(this.button9);
            this.numericPanel.Controls.Add(this.button8);
            this.numericPanel.Controls.Add(this.button7);
            this.numericPanel.Controls.Add(this.button6);
            this.numericPanel.Controls.Add(this.button5);
            this.numericPanel.Controls.Add(this.button4);
            this.numericPanel.Controls.Add(this.button3);
            this.numericPanel.Controls.Add(this.button2);
            this.numericPanel.Controls.Add(this.button1);
            this.numericPanel.Controls.Add(this.NumericSwitchButton);
            this.numericPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.numericPanel.Location = new System.Drawing.Point(0, 0);
            this.numericPanel.Name = "numericPanel";
            this.numericPanel.Size = new System.Drawing.Size(615, 169);
            this.numericPanel.Visible = false;
            // 
            // button14
            // 
            this.button14.BackColor = System.Drawing.Color.Gainsboro;
            this.button14.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button14.Location = new System.Drawing.Point(361, 115);
            this.button14.Name = "button14";
            this.button14.Size = new System.Drawing.Size(83, 50);
            this.button14.TabIndex = 60;
            this.button14.Text = ".";
            this.button14.Click += new System.EventHandler(this.button14_Click);
            // 
            // button13
            // 
            this.button13.BackColor = System.Drawing.Color.Gainsboro;
            this.button13.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button13.Location = new System.Drawing.Point(274, 115);
            this.button13.Name = "button13";
            this.button13.Size = new System.Drawing.Size(81, 50);
            this.button13.TabIndex = 59;
            this.button13.Text = "/";
            // 
            // button12
            // 
            this.button12.BackColor = System.Drawing.Color.Gainsboro;
            this.button12.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button12.Location = new System.Drawing.Point(187, 115);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(81, 50);
            this.button12.TabIndex = 58;
            this.button12.Text = "-";
            // 
            // button11
            // 
            this.button11.BackColor = System.Drawing.Color.Gainsboro;
            this.button11.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button11.Location = new System.Drawing.Point(93, 115);
            this.button11.Name = "button11";
            this.button11.Size = new System.Drawing.Size(88, 50);
            this.button11.TabIndex = 57;
            this.button11.Text = "+";
            // 
            // button10
            // 
            this.button10.BackColor = System.Drawing.Color.Gainsboro;
            this.button10.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button10.Location = new System.Drawing.Point(3, 115);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(84, 50);
            this.button10.TabIndex = 56;
            this.button10.Text = "*";
            // 
            // button0
            // 
            this.button0.BackColor = System.Drawing.Color.Gainsboro;
            this.button0.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button0.Location = new System.Drawing.Point(450, 59);
            this.button0.Name = "button0";
            this.button0.Size = new System.Drawing.Size(111, 50);
            this.button0.TabIndex = 55;
            this.button0.Text = "0";
            this.button0.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button9
            // 
            this.button9.BackColor = System.Drawing.Color.Gainsboro;
            this.button9.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button9.Location = new System.Drawing.Point(337, 60);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(107, 50);
            this.button9.TabIndex = 54;
            this.button9.Text = "9";
            this.button9.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button8
            // 
            this.button8.BackColor = System.Drawing.Color.Gainsboro;
            this.button8.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button8.Location = new System.Drawing.Point(225, 60);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(106, 50);
            this.button8.TabIndex = 53;
            this.button8.Text = "8";
            this.button8.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button7
            // 
            this.button7.BackColor = System.Drawing.Color.Gainsboro;
            this.button7.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button7.Location = new System.Drawing.Point(114, 60);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(105, 50);
            this.button7.TabIndex = 52;
            this.button7.Text = "7";
            this.button7.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.Gainsboro;
            this.button6.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button6.Location = new System.Drawing.Point(3, 59);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(105, 50);
            this.button6.TabIndex = 51;
            this.button6.Text = "6";
            this.button6.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button5
            // 
            this.button5.BackColor = System.Drawing.Color.Gainsboro;
            this.button5.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button5.Location = new System.Drawing.Point(450, 4);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(111, 50);
            this.button5.TabIndex = 50;
            this.button5.Text = "5";
            this.button5.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button4
            // 
            this.button4.BackColor = System.Drawing.Color.Gainsboro;
            this.button4.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button4.Location = new System.Drawing.Point(337, 4);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(107, 50);
            this.button4.TabIndex = 49;
            this.button4.Text = "4";
            this.button4.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.Gainsboro;
            this.button3.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button3.Location = new System.Drawing.Point(225, 4);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(106, 50);
            this.button3.TabIndex = 48;
            this.button3.Text = "3";
            this.button3.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.Color.Gainsboro;
            this.button2.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button2.Location = new System.Drawing.Point(115, 4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(104, 50);
            this.button2.TabIndex = 47;
            this.button2.Text = "2";
            this.button2.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Gainsboro;
            this.button1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.button1.Location = new System.Drawing.Point(3, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(106, 50);
            this.button1.TabIndex = 46;
            this.button1.Text = "1";
            this.button1.Click += new System.EventHandler(this.NUMERIC_Click);
            // 
            // NumericSwitchButton
            // 
            this.NumericSwitchButton.BackColor = System.Drawing.Color.Gainsboro;
            this.NumericSwitchButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.NumericSwitchButton.Location = new System.Drawing.Point(450, 115);
            this.NumericSwitchButton.Name = "NumericSwitchButton";
            this.NumericSwitchButton.Size = new System.Drawing.Size(111, 50);
            this.NumericSwitchButton.TabIndex = 45;
            this.NumericSwitchButton.Text = "ABC...";
            this.NumericSwitchButton.Click += new System.EventHandler(this.SwitchModeButton_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.clearButton);
            this.panel1.Controls.Add(this.doneButton);
            this.panel1.Controls.Add(this.spacebutton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 169);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(615, 55);
            // 
            // clearButton
            // 
            this.clearButton.BackColor = System.Drawing.Color.Gainsboro;
            this.clearButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.clearButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.clearButton.Location = new System.Drawing.Point(3, 2);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(110, 50);
            this.clearButton.TabIndex = 59;
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // doneButton
            // 
            this.doneButton.BackColor = System.Drawing.Color.Gainsboro;
            this.doneButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.doneButton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.doneButton.Location = new System.Drawing.Point(502, 2);
            this.doneButton.Name = "doneButton";
            this.doneButton.Size = new System.Drawing.Size(110, 50);
            this.doneButton.TabIndex = 58;
            this.doneButton.Text = "Done";
            this.doneButton.Click += new System.EventHandler(this.doneButton_Click);
            // 
            // spacebutton
            // 
            this.spacebutton.BackColor = System.Drawing.Color.Gainsboro;
            this.spacebutton.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.spacebutton.Location = new System.Drawing.Point(134, 2);
            this.spacebutton.Name = "spacebutton";
            this.spacebutton.Size = new System.Drawing.Size(351, 50);
            this.spacebutton.TabIndex = 57;
            this.spacebutton.Text = "SPACE";
            this.spacebutton.Click += new System.EventHandler(this.spacebutton_Click);
            // 
            // VirtualKeyboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ClientSize = new System.Drawing.Size(615, 224);
            this.ControlBox = false;
            this.Controls.Add(this.QWERTYPanel);
            this.Controls.Add(this.numericPanel);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VirtualKeyboard";
            this.Text = "Virtual Keyboard";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.VirtualKeyboard_Load);
            this.QWERTYPanel.ResumeLayout(false);
            this.numericPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel QWERTYPanel;
        private System.Windows.Forms.Button SwitchModeButton;
        private System.Windows.Forms.Button RETURN_Button;
        private System.Windows.Forms.Button M_Button;
        private System.Windows.Forms.Button N_Button;
        private System.Windows.Forms.Button B_Button;
        private System.Windows.Forms.Button V_Button;
        private System.Windows.Forms.Button C_Button;
        private System.Windows.Forms.Button X_Button;
        private System.Windows.Forms.Button Z_Button;
        private System.Windows.Forms.Button L_Button;
        private System.Windows.Forms.Button K_Button;
        private System.Windows.Forms.Button J_Button;
        private System.Windows.Forms.Button H_Button;
        private System.Windows.Forms.Button G_Button;
        private System.Windows.Forms.Button F_Button;
        private System.Windows.Forms.Button D_Button;
        private System.Windows.Forms.Button S_Button;
        private System.Windows.Forms.Button BS_Button;
        private System.Windows.Forms.Button A_Button;
        private System.Windows.Forms.Button P_Button;
        private System.Windows.Forms.Button I_Button;
        private System.Windows.Forms.Button U_Button;
        private System.Windows.Forms.Button Y_Button;
        private System.Windows.Forms.Button T_Button;
        private System.Windows.Forms.Button R_Button;
        private System.Windows.Forms.Button E_Button;
        private System.Windows.Forms.Button W_Button;
        private System.Windows.Forms.Button Q_Button;
        private System.Windows.Forms.Panel numericPanel;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.Button button0;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button NumericSwitchButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button doneButton;
        private System.Windows.Forms.Button spacebutton;
        private System.Windows.Forms.Button O_Button;
        private System.Windows.Forms.Button button15;
        private System.Windows.Forms.Button clearButton;
    }
}
