/*
 * A tile for one snippet: the label shows the title and, on hover, the description as a tooltip,
 * the background carries the category colour, and the snippet id rides in Tag. Pressing the left
 * button arms a drag that starts only after the pointer moves past a small threshold, handing the
 * tile itself to the drop target. A context menu lets the user pick a new colour, which is stored
 * in the application settings under a key built from the category. On Load the shared design
 * styles replace the designer's font, padding and border.
 */
using PribeNex.Bibliothek;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlvaVex
{
    public class CodeFragmentControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label titleLabel;
        private ToolTip toolTip1;

        // Drag-Tracking Variablen
        private bool isDragging = false;
        private Point dragStartPoint;
        /// <summary>
        /// Checked per axis: pressing at (10,10) and moving to (16,12) gives deltaX 6 &gt; 5 and
        /// starts a drag; (14,14) does not.
        /// </summary>
        private const int DragThreshold = 5; // Mindestens 5 Pixel bewegen für Drag

        public string Title
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        public string Description
        {
            // Write-only; the tooltip is attached to the label, so it shows when hovering the
            // title text.
            set { toolTip1.SetToolTip(this.titleLabel, value); }
        }

        public string Category { get; set; }
        public Color CategoryColor
        {
            get => this.BackColor;
            set => this.BackColor = value;
        }

        // Statt Tag (db-Id) besser eigene Properties nutzen:
        public string Id
        {
            get => this.Tag as string;
            set => this.Tag = value;
        }

        public CodeFragmentControl()
        {
            InitializeComponent();

            // Drag- und Drop-Events
            this.AllowDrop = true;
            this.MouseDown += CodeFragmentControl_MouseDown;
            this.MouseMove += CodeFragmentControl_MouseMove;
            this.MouseUp += CodeFragmentControl_MouseUp;

            // Context Menu mit Farbwahl
            ContextMenuStrip ctx = new ContextMenuStrip();
            ToolStripMenuItem miColor = new ToolStripMenuItem("Farbe ändern");
            ctx.Items.Add(miColor);
            this.ContextMenuStrip = ctx;

            miColor.Click += (sender, e) =>
            {
                using (ColorDialog dlg = new ColorDialog())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The colour is saved under the category name plus "Color", so all tiles of
                        // one category share a single settings entry; a null Category yields just
                        // "Color".
                        this.CategoryColor = dlg.Color;

                        // Persistieren in den Settings
                        Properties.Settings.Default[this.Category + "Color"] = this.CategoryColor;
                        Properties.Settings.Default.Save();
                    }
                }
            };
        }

        #region Mouse Drag-Events

        // Drag & Drop - nur bei echtem Drag, nicht bei Click
        private void CodeFragmentControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
                dragStartPoint = new Point(e.X, e.Y);
            }
        }

        private void CodeFragmentControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging && e.Button == MouseButtons.Left)
            {
                // Prüfen, ob genug Bewegung stattgefunden hat
                int deltaX = Math.Abs(e.X - dragStartPoint.X);
                int deltaY = Math.Abs(e.Y - dragStartPoint.Y);

                // Either axis alone is enough; small jitter during a click stays below the
                // threshold.
                if (deltaX > DragThreshold || deltaY > DragThreshold)
                {
                    // Echter Drag-Vorgang erkannt
                    isDragging = false;
                    // isDragging is cleared first because DoDragDrop blocks until the drop ends,
                    // so further moves cannot start a second drag; the control itself is the data,
                    // and the target chooses copy or move.
                    this.DoDragDrop(this, DragDropEffects.Copy | DragDropEffects.Move);
                }
            }
        }

        private void CodeFragmentControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing without enough movement disarms the drag, leaving a plain click.
            isDragging = false;
        }

        #endregion Mouse Drag-Events

        #region Load & Design

        private void CodeFragmentControl_Load(object sender, EventArgs e)
        {
            // Design System anwenden
            ApplyDesignSystem();
        }

        /// <summary>
        /// Wendet das Design System auf das Control an
        /// </summary>
        private void ApplyDesignSystem()
        {
            // Schriftarten
            titleLabel.Font = DesignSystem.GetSubtitleFont();
            titleLabel.ForeColor = DesignSystem.TEXT_PRIMARY;

            // Padding
            this.Padding = new Padding(DesignSystem.SPACING_SMALL);

            // Border (stabiler Border Style)
            this.BorderStyle = BorderStyle.FixedSingle;
        }

        #endregion Load & Design

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.titleLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.titleLabel.Location = new System.Drawing.Point(5, 5);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(10);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(44, 16);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "label1";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // CodeFragmentControl
            // 
            this.AllowDrop = true;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.titleLabel);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "CodeFragmentControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(64, 36);
            this.Load += new System.EventHandler(this.CodeFragmentControl_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CodeFragmentControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CodeFragmentControl_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.CodeFragmentControl_MouseUp);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Windows Form Designer generated code
    }
}
