/*
 * Shows a read-only, fixed-width text view of a state table together with experiment statistics.
 * The constructor stores both inputs before building the text box. The text is built once, on
 * Load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Flibs;

namespace WinTestRunner
{
	public class FlibViewer : Form
	{
		private readonly Flib _flib;
		private readonly ExperimentData _experimentData;
		private RichTextBox _richTextBox;
		private Container components = null;

		public FlibViewer(Flib flib, ExperimentData experimentData)
		{
			_flib = flib;
			_experimentData = experimentData;
			InitializeComponent();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this._richTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// _richTextBox
			// 
			this._richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._richTextBox.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(204)));
			this._richTextBox.Location = new System.Drawing.Point(0, 0);
			this._richTextBox.Name = "_richTextBox";
			this._richTextBox.ReadOnly = true;
			this._richTextBox.Size = new System.Drawing.Size(672, 502);
			this._richTextBox.TabIndex = 0;
			this._richTextBox.Text = "";
			this._richTextBox.WordWrap = false;
			// 
			// FlibViewer
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(672, 502);
			this.Controls.Add(this._richTextBox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FlibViewer";
			this.ShowInTaskbar = false;
			this.Text = "Flib Viewer";
			this.Load += new System.EventHandler(this.FlibViewer_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Left-pads with spaces to the given width but never truncates, so Format(7, 4) gives "
		/// 7" and Format(12345, 4) gives "12345".
		/// </summary>
		string Format(int num, int length)
		{
			var s = num.ToString();
			if (s.Length < length)
				s = new string(' ', length - s.Length) + s;
			return s;
		}

		#region Event Handlers

		private void FlibViewer_Load(object sender, EventArgs e)
		{
			// Each header line ends with a newline plus three spaces, so the next line starts
			// indented; the last one ends with five, the width of a row's state index.
			var s = string.Format("Количество экспериментов {0}\n   ",_experimentData._count);
			s += string.Format("Лучший предсказатель {0}\n   ", _experimentData._best);
			s += string.Format("Средний предсказатель {0}\n   ", _experimentData._average);
			s += string.Format("Худший предсказатель {0}\n     ", _experimentData._worst);

			// Each branch cell below is 6 + 4 = 10 characters wide, so labels 0 and 1 at width 10
			// sit over the first two cells.
			for (int i = 0; i < 2; i++)
				s += Format(i, 10);
			s += '\n';
			for (int i = 0; i < _flib.States.Length; i++)
			{
				// Each row holds the state index, then the target state and output of each branch.
				s += Format(i, 5);
				foreach (Branch branch in _flib.States[i].Branches)
					s += Format(branch.StateIndex, 6) + Format(branch.Output, 4);
				s += '\n';
			}
			_richTextBox.Text = s;
		}

		#endregion
	}
}
