/*
 * Runs a launcher window with a header image, a column of buttons on the left, and three group
 * boxes (difficulty, language, unlock) that share one location and size, only one of which is
 * shown at a time. The constructor loads the static settings from a file under Actions.path and
 * underlines the stored language and difficulty options. Tab buttons swap the visible group and
 * the bold tab. Option buttons pass the choice to Actions first and, only when it returns true,
 * store it in settings and move the underline. The remaining buttons hand off to Actions to play,
 * unlock codes, or open the gallery or movelist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TheBlackHeart
{
	public class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Underlined bold marks the chosen option inside a group; plain bold (activeTabFont)
        /// marks the open tab button.
        /// </summary>
        private static Font activeFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
        private static Font activeTabFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        /// <summary>
        /// Resets the closed tab buttons and whichever option in a pair is not chosen.
        /// </summary>
        private static Font inactiveFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        /// <summary>
        /// Stays null until the first Form1 is constructed, and every option handler dereferences
        /// it.
        /// </summary>
        public static Settings settings = null;

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button_play;
        private PictureBox pictureBox1;
        private Label diff_text;
        private Button diff_normal;
        private Button diff_hard;
        private GroupBox group_diff;
        private GroupBox group_lang;
        private Button lang_spanish;
        private Button lang_english;
        private Label label1;
        private GroupBox group_unlock;
        private Button button_unlock;
        private Label label2;
        private TextBox text_unlock;
        private Button button_gallery;
        private Button button_movelist;

		protected override void Dispose(bool disposing)
		{
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button_play = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.diff_text = new System.Windows.Forms.Label();
            this.diff_normal = new System.Windows.Forms.Button();
            this.diff_hard = new System.Windows.Forms.Button();
            this.group_diff = new System.Windows.Forms.GroupBox();
            this.group_lang = new System.Windows.Forms.GroupBox();
            this.lang_spanish = new System.Windows.Forms.Button();
            this.lang_english = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.group_unlock = new System.Windows.Forms.GroupBox();
            this.text_unlock = new System.Windows.Forms.TextBox();
            this.button_unlock = new System.Windows.Forms.Button();
            this.button_gallery = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.button_movelist = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.group_diff.SuspendLayout();
            this.group_lang.SuspendLayout();
            this.group_unlock.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(22, 137);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(149, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Difficulty";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(22, 166);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(149, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "Language";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(22, 233);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(149, 32);
            this.button4.TabIndex = 3;
            this.button4.Text = "Unlock";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button_play
            // 
            this.button_play.Location = new System.Drawing.Point(22, 275);
            this.button_play.Name = "button_play";
            this.button_play.Size = new System.Drawing.Size(149, 32);
            this.button_play.TabIndex = 4;
            this.button_play.Text = "Play";
            this.button_play.UseVisualStyleBackColor = true;
            this.button_play.Click += new System.EventHandler(play_click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(566, 107);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // diff_text
            // 
            this.diff_text.AutoSize = true;
            this.diff_text.Location = new System.Drawing.Point(48, 30);
            this.diff_text.Name = "diff_text";
            this.diff_text.Size = new System.Drawing.Size(234, 13);
            this.diff_text.TabIndex = 6;
            this.diff_text.Text = "Here, you can change the difficulty of the game.";
            // 
            // diff_normal
            // 
            this.diff_normal.Location = new System.Drawing.Point(78, 65);
            this.diff_normal.Name = "diff_normal";
            this.diff_normal.Size = new System.Drawing.Size(171, 28);
            this.diff_normal.TabIndex = 7;
            this.diff_normal.Text = "Normal";
            this.diff_normal.UseVisualStyleBackColor = true;
            this.diff_normal.Click += new System.EventHandler(this.diff_normal_Click);
            // 
            // diff_hard
            // 
            this.diff_hard.Location = new System.Drawing.Point(78, 108);
            this.diff_hard.Name = "diff_hard";
            this.diff_hard.Size = new System.Drawing.Size(171, 28);
            this.diff_hard.TabIndex = 8;
            this.diff_hard.Text = "Hard";
            this.diff_hard.UseVisualStyleBackColor = true;
            this.diff_hard.Click += new System.EventHandler(this.diff_hard_Click);
            // 
            // group_diff
            // 
            this.group_diff.Controls.Add(this.diff_hard);
            this.group_diff.Controls.Add(this.diff_normal);
            this.group_diff.Controls.Add(this.diff_text);
            this.group_diff.Location = new System.Drawing.Point(214, 133);
            this.group_diff.Name = "group_diff";
            this.group_diff.Size = new System.Drawing.Size(332, 174);
            this.group_diff.TabIndex = 9;
            this.group_diff.TabStop = false;
            this.group_diff.Text = "Difficulty";
            this.group_diff.Visible = false;
            // 
            // group_lang
            // 
            this.group_lang.Controls.Add(this.lang_spanish);
            this.group_lang.Controls.Add(this.lang_english);
            this.group_lang.Controls.Add(this.label1);
            this.group_lang.Location = new System.Drawing.Point(214, 133);
            this.group_lang.Name = "group_lang";
            this.group_lang.Size = new System.Drawing.Size(332, 174);
            this.group_lang.TabIndex = 10;
            this.group_lang.TabStop = false;
            this.group_lang.Text = "Language";
            this.group_lang.Visible = false;
            // 
            // lang_spanish
            // 
            this.lang_spanish.Location = new System.Drawing.Point(78, 108);
            this.lang_spanish.Name = "lang_spanish";
            this.lang_spanish.Size = new System.Drawing.Size(171, 28);
            this.lang_spanish.TabIndex = 8;
            this.lang_spanish.Text = "Spanish";
            this.lang_spanish.UseVisualStyleBackColor = true;
            this.lang_spanish.Click += new System.EventHandler(this.lang_spanish_Click);
            // 
            // lang_english
            // 
            this.lang_english.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lang_english.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lang_english.Location = new System.Drawing.Point(78, 65);
            this.lang_english.Name = "lang_english";
            this.lang_english.Size = new System.Drawing.Size(171, 28);
            this.lang_english.TabIndex = 7;
            this.lang_english.Text = "English";
            this.lang_english.UseVisualStyleBackColor = true;
            this.lang_english.Click += new System.EventHandler(this.lang_english_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(75, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(239, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Choose the language of the game.";
            // 
            // group_unlock
            // 
            this.group_unlock.Controls.Add(this.text_unlock);
            this.group_unlock.Controls.Add(this.button_unlock);
            this.group_unlock.Controls.Add(this.button_gallery);
            this.group_unlock.Controls.Add(this.label2);
            this.group_unlock.Location = new System.Drawing.Point(214, 133);
            this.group_unlock.Name = "group_unlock";
            this.group_unlock.Size = new System.Drawing.Size(332, 174);
            this.group_unlock.TabIndex = 10;
            this.group_unlock.TabStop = false;
            this.group_unlock.Text = "Unlock";
            this.group_unlock.Visible = false;
            // 
            // text_unlock
            // 
            this.text_unlock.Location = new System.Drawing.Point(20, 73);
            this.text_unlock.Name = "text_unlock";
            this.text_unlock.Size = new System.Drawing.Size(293, 20);
            this.text_unlock.TabIndex = 9;
            this.text_unlock.KeyDown += new KeyEventHandler(text_unlock_KeyDown);
            // 
            // button_unlock
            // 
            this.button_unlock.Location = new System.Drawing.Point(36, 108);
            this.button_unlock.Name = "button_unlock";
            this.button_unlock.Size = new System.Drawing.Size(127, 28);
            this.button_unlock.TabIndex = 8;
            this.button_unlock.Text = "Unlock!";
            this.button_unlock.UseVisualStyleBackColor = true;
            this.button_unlock.Click += new System.EventHandler(this.button_unlock_Click);
            // 
            // button_gallery
            // 
            this.button_gallery.Location = new System.Drawing.Point(169, 108);
            this.button_gallery.Name = "button_gallery";
            this.button_gallery.Size = new System.Drawing.Size(127, 28);
            this.button_gallery.TabIndex = 9;
            this.button_gallery.Text = "View Gallery!";
            this.button_gallery.UseVisualStyleBackColor = true;
            this.button_gallery.Click += new System.EventHandler(this.button_gallery_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(305, 39);
            this.label2.TabIndex = 6;
            this.label2.Text = "Input the codes you earn in the game to unlock some goodies.";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // button_movelist
            // 
            this.button_movelist.Location = new System.Drawing.Point(22, 195);
            this.button_movelist.Name = "button_movelist";
            this.button_movelist.Size = new System.Drawing.Size(149, 23);
            this.button_movelist.TabIndex = 11;
            this.button_movelist.Text = "View Movelist";
            this.button_movelist.UseVisualStyleBackColor = true;
            this.button_movelist.Click += new System.EventHandler(this.button_movelist_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(590, 330);
            this.Controls.Add(this.button_movelist);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button_play);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.group_lang);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.group_unlock);
            this.Controls.Add(this.group_diff);
            this.Name = "Form1";
            this.Text = "The Black Heart";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.group_diff.ResumeLayout(false);
            this.group_diff.PerformLayout();
            this.group_lang.ResumeLayout(false);
            this.group_lang.PerformLayout();
            this.group_unlock.ResumeLayout(false);
            this.group_unlock.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        public Form1()
		{
            InitializeComponent();
            // This must run after InitializeComponent, because the next two lines set fonts on
            // controls it creates. A true from getLanguage selects Spanish and a true from
            // getDifficulty selects Hard.
            settings = Settings.read(Actions.path + "files/settings.xml");
            (settings.getLanguage() ? lang_spanish : lang_english).Font = activeFont;
            (settings.getDifficulty() ? diff_hard : diff_normal).Font = activeFont;

            // The window opens on the Difficulty tab, in the same state button1_Click produces.
            group_diff.Visible = true;
            button1.Font = activeTabFont;

            group_lang.Visible = false;
            button2.Font = inactiveFont;

            group_unlock.Visible = false;
            button4.Font = inactiveFont;
		}

        /// <summary>
        /// Each tab handler sets all three groups and all three tab fonts, because the groups
        /// overlap exactly and must not stay visible together.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            group_diff.Visible = true;
            button1.Font = activeTabFont;

            group_lang.Visible = false;
            button2.Font = inactiveFont;

            group_unlock.Visible = false;
            button4.Font = inactiveFont;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            group_diff.Visible = false;
            button1.Font = inactiveFont;

            group_lang.Visible = true;
            button2.Font = activeTabFont;

            group_unlock.Visible = false;
            button4.Font = inactiveFont;
        }

        private void button4_Click(object sender, EventArgs e)
        {
            group_diff.Visible = false;
            button1.Font = inactiveFont;

            group_lang.Visible = false;
            button2.Font = inactiveFont;

            group_unlock.Visible = true;
            button4.Font = activeTabFont;
        }

        private void play_click(object sender, EventArgs e)
        {
            Actions.startGame();
        }

        private void lang_english_Click(object sender, EventArgs e)
        {
            // If setLanguage returns false, neither settings nor the fonts change, so the
            // underline stays on the previous choice.
            if (Actions.setLanguage(false))
            {
                settings.setLanguage(false);
                lang_english.Font = activeFont;
                lang_spanish.Font = inactiveFont;
            }
        }

        private void lang_spanish_Click(object sender, EventArgs e)
        {
            if (Actions.setLanguage(true))
            {
                settings.setLanguage(true);
                lang_english.Font = inactiveFont;
                lang_spanish.Font = activeFont;
            }
        }


        /// <summary>
        /// Follows the language pattern: Actions.setDifficulty must return true before settings and
        /// the underline change.
        /// </summary>
        private void diff_normal_Click(object sender, EventArgs e)
        {
            if (Actions.setDifficulty(false))
            {
                settings.setDifficulty(false);
                diff_normal.Font = activeFont;
                diff_hard.Font = inactiveFont;
            }
        }

        private void diff_hard_Click(object sender, EventArgs e)
        {
            if (Actions.setDifficulty(true))
            {
                settings.setDifficulty(true);
                diff_normal.Font = inactiveFont;
                diff_hard.Font = activeFont;
            }
        }

        private void button_unlock_Click(object sender, EventArgs e)
        {
            Actions.tryUnlock(text_unlock.Text);
            // The box is cleared whatever tryUnlock does, because its result is not read here.
            text_unlock.Text = "";
        }

        private void button_gallery_Click(object sender, EventArgs e)
        {
            Actions.openGallery();
            // Repaints the form after openGallery returns.
            this.Refresh();
        }

        private void text_unlock_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Pressing Enter in the code box acts like clicking Unlock!, passing the key event
                // arguments on as plain EventArgs.
                button_unlock_Click(this, e);
            }
        }

        private void button_movelist_Click(object sender, EventArgs e)
        {
            Actions.openMovelist();
        }
    }
}
