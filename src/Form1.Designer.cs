using System.ComponentModel;
using System.Data.SQLite;
using System.Windows.Forms;

namespace FindGeolCode
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.txt_data = new System.Windows.Forms.TextBox();
            this.btn_data = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txt_shp = new System.Windows.Forms.TextBox();
            this.btn_shp = new System.Windows.Forms.Button();
            this.btn_find = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_out = new System.Windows.Forms.TextBox();
            this.btn_out = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.label5 = new System.Windows.Forms.Label();
            this.btn_legenda = new System.Windows.Forms.Button();
            this.txt_legenda = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Gravity data";
            // 
            // txt_data
            // 
            this.txt_data.Location = new System.Drawing.Point(11, 38);
            this.txt_data.Name = "txt_data";
            this.txt_data.Size = new System.Drawing.Size(493, 20);
            this.txt_data.TabIndex = 1;
            // 
            // btn_data
            // 
            this.btn_data.Location = new System.Drawing.Point(510, 36);
            this.btn_data.Name = "btn_data";
            this.btn_data.Size = new System.Drawing.Size(24, 23);
            this.btn_data.TabIndex = 2;
            this.btn_data.Text = "...";
            this.btn_data.UseVisualStyleBackColor = true;
            this.btn_data.Click += new System.EventHandler(this.btn_data_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(233, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Directory for Maps with SHP polygons and code";
            // 
            // txt_shp
            // 
            this.txt_shp.Location = new System.Drawing.Point(11, 102);
            this.txt_shp.Name = "txt_shp";
            this.txt_shp.Size = new System.Drawing.Size(493, 20);
            this.txt_shp.TabIndex = 4;
            // 
            // btn_shp
            // 
            this.btn_shp.Location = new System.Drawing.Point(510, 99);
            this.btn_shp.Name = "btn_shp";
            this.btn_shp.Size = new System.Drawing.Size(24, 23);
            this.btn_shp.TabIndex = 5;
            this.btn_shp.Text = "...";
            this.btn_shp.UseVisualStyleBackColor = true;
            this.btn_shp.Click += new System.EventHandler(this.btn_shp_Click);
            // 
            // btn_find
            // 
            this.btn_find.Location = new System.Drawing.Point(373, 304);
            this.btn_find.Name = "btn_find";
            this.btn_find.Size = new System.Drawing.Size(80, 23);
            this.btn_find.TabIndex = 6;
            this.btn_find.Text = "&Find code";
            this.btn_find.UseVisualStyleBackColor = true;
            this.btn_find.Click += new System.EventHandler(this.btn_find_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(459, 304);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 7;
            this.btn_cancel.Text = "E&xit";
            this.btn_cancel.UseVisualStyleBackColor = true;
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(11, 267);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(420, 23);
            this.progressBar1.TabIndex = 8;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(446, 277);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Map 0 of 0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(19, 202);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(239, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Output file name (x,y,point, map,code,description)";
            // 
            // txt_out
            // 
            this.txt_out.Location = new System.Drawing.Point(16, 226);
            this.txt_out.Name = "txt_out";
            this.txt_out.Size = new System.Drawing.Size(488, 20);
            this.txt_out.TabIndex = 11;
            // 
            // btn_out
            // 
            this.btn_out.Location = new System.Drawing.Point(510, 227);
            this.btn_out.Name = "btn_out";
            this.btn_out.Size = new System.Drawing.Size(24, 23);
            this.btn_out.TabIndex = 12;
            this.btn_out.Text = "...";
            this.btn_out.UseVisualStyleBackColor = true;
            this.btn_out.Click += new System.EventHandler(this.btn_out_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 145);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(273, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Unifom legend [*.dbf] - If empty then save original legend";
            // 
            // btn_legenda
            // 
            this.btn_legenda.Location = new System.Drawing.Point(511, 158);
            this.btn_legenda.Name = "btn_legenda";
            this.btn_legenda.Size = new System.Drawing.Size(24, 23);
            this.btn_legenda.TabIndex = 15;
            this.btn_legenda.Text = "...";
            this.btn_legenda.UseVisualStyleBackColor = true;
            this.btn_legenda.Click += new System.EventHandler(this.btn_legenda_Click);
            // 
            // txt_legenda
            // 
            this.txt_legenda.Location = new System.Drawing.Point(12, 161);
            this.txt_legenda.Name = "txt_legenda";
            this.txt_legenda.Size = new System.Drawing.Size(493, 20);
            this.txt_legenda.TabIndex = 14;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(546, 339);
            this.Controls.Add(this.btn_legenda);
            this.Controls.Add(this.txt_legenda);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btn_out);
            this.Controls.Add(this.txt_out);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_find);
            this.Controls.Add(this.btn_shp);
            this.Controls.Add(this.txt_shp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btn_data);
            this.Controls.Add(this.txt_data);
            this.Controls.Add(this.label1);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find Geological Code";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label1;
        private TextBox txt_data;
        private Button btn_data;
        private Label label2;
        private TextBox txt_shp;
        private Button btn_shp;
        private Button btn_find;
        private Button btn_cancel;
        private ProgressBar progressBar1;
        private Label label3;
        private Label label4;
        private TextBox txt_out;
        private Button btn_out;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        private Label label5;
        private Button btn_legenda;
        private TextBox txt_legenda;

    }
}
