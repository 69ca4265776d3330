using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CustomControls;

namespace Eggs
{
    partial class frmGame
    {
        private CustomControls.ImageButton btnStart;
        private CustomControls.ImageButton btnPause;
        private CustomControls.ImageButton btnSound;
        private CustomControls.ImageButton btnSpeed;
        private Timer tmrMove;
        private CustomControls.ImageButton btnLD;
        private CustomControls.ImageButton btnLU;
        private CustomControls.ImageButton btnRD;
        private CustomControls.ImageButton btnRU;
        private CustomControls.ImageButton btnExit;
        private Timer tmrEggDrop;
        private System.Windows.Forms.Timer tmrDraw;

        private IContainer components;

        private void InitializeComponent()
        {
            this.tmrMove = new System.Windows.Forms.Timer();
            this.tmrEggDrop = new System.Windows.Forms.Timer();
            this.tmrDraw = new System.Windows.Forms.Timer();

            this.btnExit = new CustomControls.ImageButton();
            this.btnRD = new CustomControls.ImageButton();
            this.btnRU = new CustomControls.ImageButton();
            this.btnLD = new CustomControls.ImageButton();
            this.btnLU = new CustomControls.ImageButton();
            this.btnSound = new CustomControls.ImageButton();
            this.btnSpeed = new CustomControls.ImageButton();
            this.btnPause = new CustomControls.ImageButton();
            this.btnStart = new CustomControls.ImageButton();
            this.SuspendLayout();

            #region Timers
            // 
            // tmrMove
            // 
            this.tmrMove.Interval = 700;
            this.tmrMove.Tick += new System.EventHandler(this.tmrMove_Tick);
            // 
            // tmrEggDrop
            // 
            this.tmrEggDrop.Interval = 300;
            this.tmrEggDrop.Tick += new System.EventHandler(this.tmrEggDrop_Tick);
            // 
            // tmrDraw
            // 
            this.tmrDraw.Interval = 25;
            this.tmrDraw.Tick += new System.EventHandler(this.tmrDraw_Tick);
            #endregion

            #region Buttons
            // 
            // btnExit
            // 
            btnExit.DownImage = null;
            this.btnExit.Location = new System.Drawing.Point(230, 30);
            this.btnExit.Name = "btnExit";
            btnExit.ParentBackground = null;
            this.btnExit.Size = new System.Drawing.Size(30, 30);
            this.btnExit.TabIndex = 8;
            btnExit.UpImage = null;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnRD
            // 
            btnRD.DownImage = null;
            this.btnRD.Location = new System.Drawing.Point(219, 171);
            this.btnRD.Name = "btnRD";
            btnRD.ParentBackground = null;
            this.btnRD.Size = new System.Drawing.Size(40, 40);
            this.btnRD.TabIndex = 7;
            btnRD.UpImage = null;
            this.btnRD.Click += new System.EventHandler(this.btnRD_Click);
            // 
            // btnRU
            // 
            btnRU.DownImage = null;
            this.btnRU.Location = new System.Drawing.Point(219, 140);
            this.btnRU.Name = "btnRU";
            btnRU.ParentBackground = null;
            this.btnRU.Size = new System.Drawing.Size(40, 40);
            this.btnRU.TabIndex = 6;
            btnRU.UpImage = null;
            this.btnRU.Click += new System.EventHandler(this.btnRU_Click);
            // 
            // btnLD
            // 
            btnLD.DownImage = null;
            this.btnLD.Location = new System.Drawing.Point(67, 171);
            this.btnLD.Name = "btnLD";
            btnLD.ParentBackground = null;
            this.btnLD.Size = new System.Drawing.Size(40, 40);
            this.btnLD.TabIndex = 5;
            btnLD.UpImage = null;
            this.btnLD.Click += new System.EventHandler(this.btnLD_Click);
            // 
            // btnLU
            // 
            btnLU.DownImage = null;
            this.btnLU.Location = new System.Drawing.Point(67, 140);
            this.btnLU.Name = "btnLU";
            btnLU.ParentBackground = null;
            this.btnLU.Size = new System.Drawing.Size(40, 40);
            this.btnLU.TabIndex = 4;
            btnLU.UpImage = null;
            this.btnLU.Click += new System.EventHandler(this.btnLU_Click);
            // 
            // btnSound
            // 
            btnSound.DownImage = null;
            this.btnSound.Location = new System.Drawing.Point(230, 88);
            this.btnSound.Name = "btnSound";
            btnSound.ParentBackground = null;
            this.btnSound.Size = new System.Drawing.Size(30, 30);
            this.btnSound.TabIndex = 3;
            btnSound.UpImage = null;
            this.btnSound.Click += new System.EventHandler(this.btnSound_Click);
            // 
            // btnSpeed
            // 
            btnSpeed.DownImage = null;
            this.btnSpeed.Location = new System.Drawing.Point(230, 61);
            this.btnSpeed.Name = "btnSpeed";
            btnSpeed.ParentBackground = null;
            this.btnSpeed.Size = new System.Drawing.Size(30, 30);
            this.btnSpeed.TabIndex = 2;
            btnSpeed.UpImage = null;
            this.btnSpeed.Click += new System.EventHandler(this.btnSpeed_Click);
            // 
            // btnPause
            // 
            btnPause.DownImage = null;
            this.btnPause.Location = new System.Drawing.Point(67, 61);
            this.btnPause.Name = "btnPause";
            btnPause.ParentBackground = null;
            this.btnPause.Size = new System.Drawing.Size(30, 30);
            this.btnPause.TabIndex = 1;
            btnPause.UpImage = null;
            this.btnPause.Click += new System.EventHandler(this.btnPause_Click);
            // 
            // btnStart
            // 
            btnStart.DownImage = null;
            this.btnStart.Location = new System.Drawing.Point(67, 30);
            this.btnStart.Name = "btnStart";
            btnStart.ParentBackground = null;
            this.btnStart.Size = new System.Drawing.Size(30, 30);
            this.btnStart.TabIndex = 0;
            btnStart.UpImage = null;

            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            #endregion

            // 
            // frmGame
            //             

            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 240);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnRD);
            this.Controls.Add(this.btnRU);
            this.Controls.Add(this.btnLD);
            this.Controls.Add(this.btnLU);
            this.Controls.Add(this.btnSound);
            this.Controls.Add(this.btnSpeed);
            this.Controls.Add(this.btnPause);
            this.Controls.Add(this.btnStart);
            this.Location = new System.Drawing.Point(0, 0);            
            this.Name = "frmGame";
            this.Text = "Eggs";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;            
            this.Deactivate += new System.EventHandler(this.frmGame_Deactivate);
            this.Activated += new System.EventHandler(this.frmGame_Activated);
            this.Closing += new CancelEventHandler(this.frmGame_Closing);
            this.ResumeLayout(false);

        }
    }
}
