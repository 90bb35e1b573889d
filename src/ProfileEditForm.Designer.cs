using System;
using System.Windows.Forms;
using System.Drawing;

namespace Diablo3Rank
{
    partial class ProfileEditForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.ListBox profileListBox;
        internal System.Windows.Forms.TextBox areaTextBox;
        internal System.Windows.Forms.TextBox tagTextBox;
        internal System.Windows.Forms.TextBox nickNameTextBox;
        internal System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Label areaLabel;
        private System.Windows.Forms.Label tagLabel;
        private System.Windows.Forms.Label nickNameLabel;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.profileListBox = new System.Windows.Forms.ListBox();
            this.areaLabel = new System.Windows.Forms.Label();
            this.areaTextBox = new System.Windows.Forms.TextBox();
            this.tagLabel = new System.Windows.Forms.Label();
            this.tagTextBox = new System.Windows.Forms.TextBox();
            this.nickNameLabel = new System.Windows.Forms.Label();
            this.nickNameTextBox = new System.Windows.Forms.TextBox();
            this.addButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // profileListBox
            // 
            this.profileListBox.Location = new System.Drawing.Point(12, 12);
            this.profileListBox.Name = "profileListBox";
            this.profileListBox.Size = new System.Drawing.Size(360, 160);
            // 
            // areaLabel
            // 
            this.areaLabel.Location = new System.Drawing.Point(12, 186);
            this.areaLabel.Name = "areaLabel";
            this.areaLabel.Size = new System.Drawing.Size(80, 20);
            this.areaLabel.Text = "地区";
            // 
            // areaTextBox
            // 
            this.areaTextBox.Location = new System.Drawing.Point(100, 184);
            this.areaTextBox.Name = "areaTextBox";
            this.areaTextBox.Size = new System.Drawing.Size(272, 22);
            // 
            // tagLabel
            // 
            this.tagLabel.Location = new System.Drawing.Point(12, 216);
            this.tagLabel.Name = "tagLabel";
            this.tagLabel.Size = new System.Drawing.Size(80, 20);
            this.tagLabel.Text = "战网账号";
            // 
            // tagTextBox
            // 
            this.tagTextBox.Location = new System.Drawing.Point(100, 214);
            this.tagTextBox.Name = "tagTextBox";
            this.tagTextBox.Size = new System.Drawing.Size(272, 22);
            // 
            // nickNameLabel
            // 
            this.nickNameLabel.Location = new System.Drawing.Point(12, 246);
            this.nickNameLabel.Name = "nickNameLabel";
            this.nickNameLabel.Size = new System.Drawing.Size(80, 20);
            this.nickNameLabel.Text = "昵称";
            // 
            // nickNameTextBox
            // 
            this.nickNameTextBox.Location = new System.Drawing.Point(100, 244);
            this.nickNameTextBox.Name = "nickNameTextBox";
            this.nickNameTextBox.Size = new System.Drawing.Size(272, 22);
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(272, 276);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(100, 28);
            this.addButton.Text = "添加";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // ProfileEditForm
            // 
            this.AcceptButton = this.addButton;
            this.ClientSize = new System.Drawing.Size(384, 316);
            this.Controls.Add(this.profileListBox);
            this.Controls.Add(this.areaLabel);
            this.Controls.Add(this.areaTextBox);
            this.Controls.Add(this.tagLabel);
            this.Controls.Add(this.tagTextBox);
            this.Controls.Add(this.nickNameLabel);
            this.Controls.Add(this.nickNameTextBox);
            this.Controls.Add(this.addButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProfileEditForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "大菠萝3狗熊榜";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
