/*
 * Shows a circular level as a user control whose control size, bubble size and bubble position all
 * come from one Berechnung instance. The constructor sets that instance up with a normal size, a
 * zoom size and a background scale. Callers pass tilt values to SetBubble, which resizes the
 * control and the bubble, picks the bubble colour image from the tilt and the scale, and then
 * moves the bubble. A click only flips the zoom state in Berechnung. The control takes its new
 * size the next time SetBubble runs, so the caller has to keep calling it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Markup;


namespace obmeno
{
    public class WF_Dosenlibelle : UserControl
    {
        private System.Windows.Forms.ImageList Pic_Bubble_List;
        private System.Windows.Forms.PictureBox Pic_Bubble;
        private System.Windows.Forms.ImageList Pic_Background_List;

        //------------------------------------------------------------------------------
        private WF_Dosenlibelle()
            : this(100, 200)
        {
        }
        //------------------------------------------------------------------------------
        public WF_Dosenlibelle(double _Size, double _ZoomSize)
            : this(_Size, _ZoomSize, eBackground._15)
        {
        }

        /// <summary>
        /// Holds the size, zoom and background state that every method here shares. The bubble
        /// colour switch reads its m_eBackground, so it must get the same background as
        /// Set_Background.
        /// </summary>
        Berechnung m_clBerechnung = new Berechnung();
        private System.ComponentModel.IContainer components = null;

        //------------------------------------------------------------------------------
        public WF_Dosenlibelle(double _Size,double _ZoomSize, eBackground _eBackground)
        {
            // InitializeComponent must run first, because Set_Background reads the image list it
            // creates.
            InitializeComponent();
            Set_Background(_eBackground);
            m_clBerechnung.SetSize(_Size, _ZoomSize, _eBackground);
        }
        //------------------------------------------------------------------------------
        public void SetBubble(double _X, double _Y)
        {
            this.Size = new Size(GetSize(), GetSize()); 
            Pic_Bubble.Size = new Size(m_clBerechnung.GetBubbleSize(), m_clBerechnung.GetBubbleSize());

            switch (m_clBerechnung.m_eBackground)
            {
                case eBackground._15:
                    // The indices match the key names set in InitializeComponent: 0 is green, 1 is
                    // orange and 2 is red. With X = 5 and Y = 0.5, neither value exceeds 10 but X
                    // exceeds 1, so the bubble turns orange.
                    if (Math.Abs(_X) > 10 || Math.Abs(_Y) > 10)
                        Pic_Bubble.Image = Pic_Bubble_List.Images[2];
                    else
                        if (Math.Abs(_X) > 1 || Math.Abs(_Y) > 1)
                            Pic_Bubble.Image = Pic_Bubble_List.Images[1];
                        else
                            Pic_Bubble.Image = Pic_Bubble_List.Images[0];
                    break;
                case eBackground._30:
                    // The 30 scale has no orange band: any tilt up to 30 on both axes stays green.
                    if (Math.Abs(_X) > 30 || Math.Abs(_Y) > 30)
                        Pic_Bubble.Image = Pic_Bubble_List.Images[2];
                    else
                        Pic_Bubble.Image = Pic_Bubble_List.Images[0];
                    break;
            }


            Pic_Bubble.Location = m_clBerechnung.GetBubblePos(_X, _Y);
            this.Update();
        }

        public int GetSize()
        {
            return m_clBerechnung.GetSize();
        }

        //------------------------------------------------------------------------------
        private void WF_Dosenlibelle_Click(object sender, EventArgs e)
        {
            if (m_clBerechnung.GetZoom())
                m_clBerechnung.SetZoom(false);
            else
                m_clBerechnung.SetZoom(true);

            m_clBerechnung.SetSize();
        }

        //------------------------------------------------------------------------------
        private void Set_Background(eBackground _eBackground)
        {
            // An enum value other than _15 or _30 leaves the default scale image that
            // InitializeComponent set.
            switch (_eBackground)
            {
                case eBackground._15:
                    this.BackgroundImage = this.Pic_Background_List.Images[0];
                    break;
                case eBackground._30:
                    this.BackgroundImage = this.Pic_Background_List.Images[1];
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WF_Dosenlibelle));
            this.Pic_Bubble_List = new System.Windows.Forms.ImageList(this.components);
            this.Pic_Bubble = new System.Windows.Forms.PictureBox();
            this.Pic_Background_List = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.Pic_Bubble)).BeginInit();
            this.SuspendLayout();
            // 
            // Pic_Bubble_List
            // 
            this.Pic_Bubble_List.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Pic_Bubble_List.ImageStream")));
            this.Pic_Bubble_List.TransparentColor = System.Drawing.Color.White;
            this.Pic_Bubble_List.Images.SetKeyName(0, "green_round_button.png");
            this.Pic_Bubble_List.Images.SetKeyName(1, "orange_round_button.png");
            this.Pic_Bubble_List.Images.SetKeyName(2, "red_round_button.png");
            // 
            // Pic_Bubble
            // 
            this.Pic_Bubble.BackColor = System.Drawing.Color.Transparent;
            this.Pic_Bubble.Location = new System.Drawing.Point(0, 0);
            this.Pic_Bubble.Name = "Pic_Bubble";
            this.Pic_Bubble.Size = new System.Drawing.Size(16, 16);
            this.Pic_Bubble.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Pic_Bubble.TabIndex = 0;
            this.Pic_Bubble.TabStop = false;
            // 
            // Pic_Background_List
            // 
            this.Pic_Background_List.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("Pic_Background_List.ImageStream")));
            this.Pic_Background_List.TransparentColor = System.Drawing.Color.Transparent;
            this.Pic_Background_List.Images.SetKeyName(0, "Dosenlibelle2.PNG");
            this.Pic_Background_List.Images.SetKeyName(1, "Dosenlibelle_30.png");
            // 
            // WF_Dosenlibelle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::OBMENO_Dosenlibelle.Properties.Resources.Dosenlibelle2;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.Pic_Bubble);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(33);
            this.Name = "WF_Dosenlibelle";
            this.Click += new System.EventHandler(this.WF_Dosenlibelle_Click);
            ((System.ComponentModel.ISupportInitialize)(this.Pic_Bubble)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
