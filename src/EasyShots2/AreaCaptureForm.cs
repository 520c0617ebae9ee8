/*
 * Full-screen borderless form that lets the user drag out a rectangle on a frozen snapshot of the
 * primary screen. On load it sizes itself to the primary screen and takes a screenshot with
 * ScreenCapture.CaptureScreen, which Paint stretches over the client area under a blue outline and
 * a size label. MouseDown records the start point, MouseMove with the left button held updates the
 * drag size and repaints, and MouseUp copies the result into SelectionRect. It then sets
 * DialogResult to OK, so the caller reads SelectionRect after a modal ShowDialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EasyShots2
{
    public class AreaCaptureForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AreaCaptureForm()
        {
            this.InitializeComponent();
            // The pen and font are plain fields, not members of components, so they are released
            // from the Disposed event instead of from Dispose.
            this.Disposed += new EventHandler( AreaCaptureForm_Disposed );
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            // Together with DoubleBuffer this reduces flicker, since the whole screenshot is
            // repainted on every mouse move during a drag.
            this.SetStyle( System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true );
            this.SetStyle( System.Windows.Forms.ControlStyles.DoubleBuffer, true );
        }

        /// <summary>
        /// Dispose the pen and font used for drawing
        /// </summary>
        private void AreaCaptureForm_Disposed( object sender, EventArgs e )
        {
            p.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && this.components != null )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // AreaCaptureForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size( 292, 273 );
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AreaCaptureForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "AreaCaptureForm";
            this.TransparencyKey = System.Drawing.Color.Gray;
            this.Paint += new System.Windows.Forms.PaintEventHandler( this.AreaCaptureForm_Paint );
            this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.AreaCaptureForm_MouseUp );
            this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.AreaCaptureForm_MouseMove );
            this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.AreaCaptureForm_MouseDown );
            this.Load += new System.EventHandler( this.AreaCaptureForm_Load );
            this.ResumeLayout( false );
        }
        #endregion

        Image CapturedImg;
        Pen p = new Pen( Color.SteelBlue, 4 );
        Font font = new Font( "Tahoma", 9f, FontStyle.Bold );
        Point StartPt = new Point();
        Point LastEndPt = new Point();
        /// <summary>
        /// Width and height of the drag, clamped to zero, so dragging up or left from the start
        /// point gives an empty selection.
        /// </summary>
        int DeltaX, DeltaY;
        Rectangle SelectRect = new Rectangle();
        public Rectangle SelectionRect
        {
            get
            {
                return SelectRect;
            }
        }

        private void AreaCaptureForm_Load( object sender, EventArgs e )
        {
            // Set the bounds to be fullscreen
            Screen scr = Screen.PrimaryScreen;
            this.SetBounds( 0, 0, scr.Bounds.Width, scr.Bounds.Height );
            CapturedImg = ScreenCapture.CaptureScreen();
            this.Visible = false;
            Cursor.Current = Cursors.Cross;
        }

        private void AreaCaptureForm_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
        {
            StartPt.X = e.X;
            StartPt.Y = e.Y;
            LastEndPt = StartPt;
            SelectRect.Width = 0;
            SelectRect.Height = 0;
            SelectRect.X = e.X;
            SelectRect.Y = e.Y;
            DeltaX = DeltaY = 0;
            Cursor.Current = Cursors.Cross;
        }

        private void AreaCaptureForm_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
        {
            Cursor.Current = Cursors.Cross;
            if ( e.Button != MouseButtons.Left )
            {
                return;
            }

            // Example: start (100,50) and mouse at (80,70) give DeltaX 0 and DeltaY 20.
            DeltaX = e.X - StartPt.X;
            if ( DeltaX < 0 )
            {
                DeltaX = 0;
            }
            DeltaY = e.Y - StartPt.Y;
            if ( DeltaY < 0 )
            {
                DeltaY = 0;
            }

            // The invalidated area begins 10 px left and 40 px above the start point, so it also
            // covers the size label drawn 20 px above.
            int x = StartPt.X - 10;
            if ( x < 0 )
            {
                x = 0;
            }
            int y = StartPt.Y - 40;
            if ( y < 0 )
            {
                y = 0;
            }
            this.Invalidate( new Rectangle( x, y, LastEndPt.X + 10, LastEndPt.Y + 10 ), false );
            // LastEndPt is updated only after the invalidate, so the repaint region still reaches
            // the outline drawn on the previous move.
            LastEndPt.X = e.X + 10;
            LastEndPt.Y = e.Y + 10;
        }

        private void AreaCaptureForm_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
        {
            SelectRect.X = StartPt.X;
            SelectRect.Y = StartPt.Y;
            SelectRect.Width = DeltaX;
            SelectRect.Height = DeltaY;
            Cursor.Current = Cursors.Default;
            DialogResult = DialogResult.OK;
            // The snapshot is released once the selection is final.
            CapturedImg.Dispose();
        }

        private void AreaCaptureForm_Paint( object sender, System.Windows.Forms.PaintEventArgs e )
        {
            if ( CapturedImg != null )
            {
                e.Graphics.DrawImage( CapturedImg, this.ClientRectangle, 0, 0, CapturedImg.Width, CapturedImg.Height, GraphicsUnit.Pixel );
            }
            // The outline begins 2 px above and left of the start point and grows by 2 px in each
            // direction.
            e.Graphics.DrawRectangle( p, StartPt.X - 2, StartPt.Y - 2, DeltaX + 2, DeltaY + 2 );

            int x = StartPt.X + 20;
            if ( x < 0 )
            {
                x = 20;
            }
            // A label that would fall above the screen, for example start Y 5 giving -15, is moved
            // down to y 20.
            int y = StartPt.Y - 20;
            if ( y < 0 )
            {
                y = 20;
            }
            TextRenderer.DrawText( e.Graphics, string.Format( " {0}x{1} ", DeltaX, DeltaY ), font, new Point( x, y ),
                Color.White, Color.SteelBlue );
        }
    }
}
