/*
 * Gathers the settings for a genetic-algorithm experiment from this form's controls and starts it
 * when the experiment button is clicked. CreateExecuteData reads the controls and picks the
 * crossover and generation-creator types by combo index. It packs them into an ExecuteData, which
 * a modal OutputForm receives. UpdateControls keeps the elitism control in line with the
 * generation size and creator choice. It runs when either changes and again on Load. The plots
 * button opens a PlotViewer as a separate modal dialog.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Flibs;

namespace WinTestRunner
{
	public class MainForm : Form
	{
		private Button _testButton;
		private Label label2;
		private Label label1;
		private NumericUpDown _generationSizeNumeric;
		private NumericUpDown _stateCountNumeric;
		private Label label3;
		private Label label4;
		private NumericUpDown _checkCountNumeric;
		private NumericUpDown _generationCountNumeric;
		private Label label5;
		private TextBox _maskTextBox;
		private Label label7;
		private NumericUpDown _mutationProbabilityNumeric;
		private Label label6;
		private ComboBox _crossoverComboBox;
		private Label label8;
		private ComboBox _generationCreatorComboBox;
		private Label label9;
		private NumericUpDown _passCountNumeric;
		private Label label10;
		private NumericUpDown _elitismNumeric;
		private CheckBox _isRestoreFlibsCheckBox;
		private System.Windows.Forms.Button _showPlotsButton;
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			InitializeComponent();
			// Both combo boxes start at index 0, so GetCrossover and GetGenerationCreator only
			// reach their default case if the item lists change. This also fires
			// SelectedIndexChanged, so UpdateControls runs before Load.
			_crossoverComboBox.SelectedIndex = 0;
			_generationCreatorComboBox.SelectedIndex = 0;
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
			this._testButton = new System.Windows.Forms.Button();
			this._stateCountNumeric = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this._generationSizeNumeric = new System.Windows.Forms.NumericUpDown();
			this._checkCountNumeric = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this._generationCountNumeric = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this._maskTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this._mutationProbabilityNumeric = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this._crossoverComboBox = new System.Windows.Forms.ComboBox();
			this._generationCreatorComboBox = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this._passCountNumeric = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this._elitismNumeric = new System.Windows.Forms.NumericUpDown();
			this._isRestoreFlibsCheckBox = new System.Windows.Forms.CheckBox();
			this._showPlotsButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._stateCountNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._generationSizeNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._checkCountNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._generationCountNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mutationProbabilityNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._passCountNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._elitismNumeric)).BeginInit();
			this.SuspendLayout();
			// 
			// _testButton
			// 
			this._testButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._testButton.Location = new System.Drawing.Point(440, 280);
			this._testButton.Name = "_testButton";
			this._testButton.Size = new System.Drawing.Size(96, 23);
			this._testButton.TabIndex = 0;
			this._testButton.Text = "Эксперимент";
			this._testButton.Click += new System.EventHandler(this._testButton_Click);
			// 
			// _stateCountNumeric
			// 
			this._stateCountNumeric.Location = new System.Drawing.Point(320, 8);
			this._stateCountNumeric.Minimum = new System.Decimal(new int[] {
																			   2,
																			   0,
																			   0,
																			   0});
			this._stateCountNumeric.Name = "_stateCountNumeric";
			this._stateCountNumeric.TabIndex = 8;
			this._stateCountNumeric.Value = new System.Decimal(new int[] {
																			 20,
																			 0,
																			 0,
																			 0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(224, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 32);
			this.label2.TabIndex = 7;
			this.label2.Text = "Число состояний автомата";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 23);
			this.label1.TabIndex = 6;
			this.label1.Text = "Размер поколения";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _generationSizeNumeric
			// 
			this._generationSizeNumeric.Location = new System.Drawing.Point(120, 8);
			this._generationSizeNumeric.Maximum = new System.Decimal(new int[] {
																				   10000,
																				   0,
																				   0,
																				   0});
			this._generationSizeNumeric.Minimum = new System.Decimal(new int[] {
																				   1,
																				   0,
																				   0,
																				   0});
			this._generationSizeNumeric.Name = "_generationSizeNumeric";
			this._generationSizeNumeric.Size = new System.Drawing.Size(64, 20);
			this._generationSizeNumeric.TabIndex = 5;
			this._generationSizeNumeric.Value = new System.Decimal(new int[] {
																				 200,
																				 0,
																				 0,
																				 0});
			this._generationSizeNumeric.ValueChanged += new System.EventHandler(this._generationSizeNumeric_ValueChanged);
			// 
			// _checkCountNumeric
			// 
			this._checkCountNumeric.Location = new System.Drawing.Point(320, 40);
			this._checkCountNumeric.Minimum = new System.Decimal(new int[] {
																			   2,
																			   0,
																			   0,
																			   0});
			this._checkCountNumeric.Name = "_checkCountNumeric";
			this._checkCountNumeric.TabIndex = 12;
			this._checkCountNumeric.Value = new System.Decimal(new int[] {
																			 100,
																			 0,
																			 0,
																			 0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(224, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 32);
			this.label3.TabIndex = 11;
			this.label3.Text = "Число проверок";
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 40);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 23);
			this.label4.TabIndex = 10;
			this.label4.Text = "Число поколений";
			this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _generationCountNumeric
			// 
			this._generationCountNumeric.Location = new System.Drawing.Point(120, 40);
			this._generationCountNumeric.Maximum = new System.Decimal(new int[] {
																					100000,
																					0,
																					0,
																					0});
			this._generationCountNumeric.Minimum = new System.Decimal(new int[] {
																					1,
																					0,
																					0,
																					0});
			this._generationCountNumeric.Name = "_generationCountNumeric";
			this._generationCountNumeric.Size = new System.Drawing.Size(64, 20);
			this._generationCountNumeric.TabIndex = 9;
			this._generationCountNumeric.Value = new System.Decimal(new int[] {
																				  600,
																				  0,
																				  0,
																				  0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 72);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 23);
			this.label5.TabIndex = 13;
			this.label5.Text = "Маска сигнала";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _maskTextBox
			// 
			this._maskTextBox.Location = new System.Drawing.Point(120, 72);
			this._maskTextBox.Name = "_maskTextBox";
			this._maskTextBox.Size = new System.Drawing.Size(320, 20);
			this._maskTextBox.TabIndex = 14;
			this._maskTextBox.Text = "1111010010111101001";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 104);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 32);
			this.label7.TabIndex = 16;
			this.label7.Text = "Вероятность мутации";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _mutationProbabilityNumeric
			// 
			this._mutationProbabilityNumeric.DecimalPlaces = 3;
			this._mutationProbabilityNumeric.Increment = new System.Decimal(new int[] {
																						  1,
																						  0,
																						  0,
																						  196608});
			this._mutationProbabilityNumeric.Location = new System.Drawing.Point(120, 110);
			this._mutationProbabilityNumeric.Maximum = new System.Decimal(new int[] {
																					   1,
																					   0,
																					   0,
																					   0});
			this._mutationProbabilityNumeric.Name = "_mutationProbabilityNumeric";
			this._mutationProbabilityNumeric.Size = new System.Drawing.Size(64, 20);
			this._mutationProbabilityNumeric.TabIndex = 17;
			this._mutationProbabilityNumeric.Value = new System.Decimal(new int[] {
																				  1,
																				  0,
																				  0,
																				  65536});
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(224, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 32);
			this.label6.TabIndex = 18;
			this.label6.Text = "Оператор скрещивания";
			this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _crossoverComboBox
			// 
			this._crossoverComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._crossoverComboBox.Items.AddRange(new object[] {
																   "Одноточечный",
																   "Двухточечный"});
			this._crossoverComboBox.Location = new System.Drawing.Point(320, 104);
			this._crossoverComboBox.Name = "_crossoverComboBox";
			this._crossoverComboBox.Size = new System.Drawing.Size(121, 21);
			this._crossoverComboBox.TabIndex = 19;
			// 
			// _generationCreatorComboBox
			// 
			this._generationCreatorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._generationCreatorComboBox.Items.AddRange(new object[] {
																			"Стандартный",
																			"Турнирный отбор"});
			this._generationCreatorComboBox.Location = new System.Drawing.Point(120, 144);
			this._generationCreatorComboBox.Name = "_generationCreatorComboBox";
			this._generationCreatorComboBox.Size = new System.Drawing.Size(121, 21);
			this._generationCreatorComboBox.TabIndex = 21;
			this._generationCreatorComboBox.SelectedIndexChanged += new System.EventHandler(this._generationCreatorComboBox_SelectedIndexChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 136);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(96, 40);
			this.label8.TabIndex = 20;
			this.label8.Text = "Способ формирования нового поколения";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _passCountNumeric
			// 
			this._passCountNumeric.Location = new System.Drawing.Point(320, 145);
			this._passCountNumeric.Minimum = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this._passCountNumeric.Name = "_passCountNumeric";
			this._passCountNumeric.TabIndex = 22;
			this._passCountNumeric.Value = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(264, 139);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 32);
			this.label9.TabIndex = 23;
			this.label9.Text = "Число проходов";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 184);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(104, 23);
			this.label10.TabIndex = 25;
			this.label10.Text = "Элитизм";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// _elitismNumeric
			// 
			this._elitismNumeric.Location = new System.Drawing.Point(120, 184);
			this._elitismNumeric.Maximum = new System.Decimal(new int[] {
																			10000,
																			0,
																			0,
																			0});
			this._elitismNumeric.Name = "_elitismNumeric";
			this._elitismNumeric.Size = new System.Drawing.Size(64, 20);
			this._elitismNumeric.TabIndex = 24;
			this._elitismNumeric.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			// 
			// _isRestoreFlibsCheckBox
			// 
			this._isRestoreFlibsCheckBox.Location = new System.Drawing.Point(8, 208);
			this._isRestoreFlibsCheckBox.Name = "_isRestoreFlibsCheckBox";
			this._isRestoreFlibsCheckBox.Size = new System.Drawing.Size(176, 24);
			this._isRestoreFlibsCheckBox.TabIndex = 26;
			this._isRestoreFlibsCheckBox.Text = "Востанавливать связи";
			// 
			// _showPlotsButton
			// 
			this._showPlotsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._showPlotsButton.Location = new System.Drawing.Point(288, 280);
			this._showPlotsButton.Name = "_showPlotsButton";
			this._showPlotsButton.Size = new System.Drawing.Size(144, 23);
			this._showPlotsButton.TabIndex = 27;
			this._showPlotsButton.Text = "Просмотр графиков";
			this._showPlotsButton.Click += new System.EventHandler(this._showPlotsButton_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 310);
			this.Controls.Add(this._showPlotsButton);
			this.Controls.Add(this._isRestoreFlibsCheckBox);
			this.Controls.Add(this.label10);
			this.Controls.Add(this._elitismNumeric);
			this.Controls.Add(this.label9);
			this.Controls.Add(this._passCountNumeric);
			this.Controls.Add(this._generationCreatorComboBox);
			this.Controls.Add(this.label8);
			this.Controls.Add(this._crossoverComboBox);
			this.Controls.Add(this.label6);
			this.Controls.Add(this._mutationProbabilityNumeric);
			this.Controls.Add(this.label7);
			this.Controls.Add(this._maskTextBox);
			this.Controls.Add(this.label5);
			this.Controls.Add(this._checkCountNumeric);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label4);
			this.Controls.Add(this._generationCountNumeric);
			this.Controls.Add(this._stateCountNumeric);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._generationSizeNumeric);
			this.Controls.Add(this._testButton);
			this.Name = "MainForm";
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this._stateCountNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._generationSizeNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._checkCountNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._generationCountNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mutationProbabilityNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._passCountNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._elitismNumeric)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Run blocks until the main form closes. The STAThread attribute on Main is required
			// by Windows Forms.
			Application.Run(new MainForm());
		}

		#region Event Handlers

		private void _testButton_Click(object sender, EventArgs e)
		{
			// A bad mask or an unknown combo selection throws inside CreateExecuteData. It is
			// shown as an error box, and no output form opens.
			try
			{
				// A form shown with ShowDialog is hidden, not disposed, when it closes, so the
				// using block disposes it afterwards.
				using (OutputForm outputForm = new OutputForm(CreateExecuteData()))
					outputForm.ShowDialog();
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private ExecuteData CreateExecuteData()
		{
			// These casts drop the fraction, but the controls have no decimal places. Ranges:
			// states are 2 to 100 (the default maximum), generation size 1 to 10000, checks 2 to
			// 100, generations 1 to 100000.
			int stateCount = (int)_stateCountNumeric.Value;
			int generationSize = (int)_generationSizeNumeric.Value;
			int checkCount = (int)_checkCountNumeric.Value;
			int generationCount = (int)_generationCountNumeric.Value;

			// The mask is parsed before the other parts are built, so a bad mask throws before any
			// crossover or creator exists.
			ISignalSource signalSource = new SimpleSignalSource(GetMask());
			// The control allows 0 to 1 in steps of 0.001. The decimal is converted to double for
			// the mutation.
			IMutation mutation = new SimpleMutation((double)_mutationProbabilityNumeric.Value);
			ICrossover crossover = GetCrossover();
			IGenerationCreator generationCreator = GetGenerationCreator();
			// This is read whatever creator is chosen and ranges from 1 to 100.
			int passCount = (int)_passCountNumeric.Value;
			bool isRestoreFlibs = _isRestoreFlibsCheckBox.Checked;

			return new ExecuteData(stateCount, generationSize, crossover, mutation, checkCount, generationCount, 
				signalSource, generationCreator, passCount, isRestoreFlibs);
		}

		private int[] GetMask()
		{
			string s = _maskTextBox.Text;
			// Only trailing spaces are removed. A leading or inner space fails the check below;
			// empty text, which has no bit to predict, fails at once.
			s = s.TrimEnd(' ');
			if (s.Length == 0)
				throw new Exception("Не правильная маска сигнала");
			var array = new ArrayList();
			foreach (var ch in s)
			{
				if (ch == '0')
					array.Add(0);
				else if (ch == '1')
					array.Add(1);
				else
					throw new Exception("Не правильная маска сигнала");
			}
			// The ArrayList holds boxed ints, and ToArray with Int32 yields a real int array. For
			// example, "101  " is trimmed to "101" and gives {1, 0, 1}.
			return (int[])array.ToArray(typeof (Int32));
		}

		public ICrossover GetCrossover()
		{
			// Index 0 is the first item and index 1 the second. A SelectedIndex of -1, meaning
			// nothing is selected, falls to the default case and throws.
			switch (_crossoverComboBox.SelectedIndex)
			{
				case 0:
					return new SimpleCrossover();
				case 1:
					return new TwoPointCrossover();
				default:
					throw new Exception("Этот оператор скрещивания не реализован.");
			}
		}

		public IGenerationCreator GetGenerationCreator()
		{
			switch (_generationCreatorComboBox.SelectedIndex)
			{
				case 0:
					return new SimpleGenerationCreator();
				case 1:
					// Only tournament selection takes the elitism value. The standard creator
					// ignores it, which is why UpdateControls disables that control for index 0.
					return new TournamentGenerationCreator((int)_elitismNumeric.Value);
				default:
					throw new Exception("Этот способ генерации поколения не реализован.");
			}
		}

		#endregion

		/// <summary>
		/// For example, with elitism at 5, lowering the size to 3 sets elitism to 3 and its maximum
		/// to 3.
		/// </summary>
		private void _generationSizeNumeric_ValueChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void UpdateControls()
		{
			// The elitism value is clamped to the generation size before the maximum is lowered,
			// so elitism never exceeds the population size.
			if (_elitismNumeric.Value > _generationSizeNumeric.Value)
				_elitismNumeric.Value = _generationSizeNumeric.Value;
			// Raising the size again, say from 3 to 200, lifts the maximum back but leaves elitism
			// at 3.
			_elitismNumeric.Maximum = _generationSizeNumeric.Value;
			_elitismNumeric.Enabled = _generationCreatorComboBox.SelectedIndex != 0;
		}

		private void _generationCreatorComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void _showPlotsButton_Click(object sender, EventArgs e)
		{
			// PlotViewer takes no experiment data here. It is disposed once its dialog closes.
			using (PlotViewer plotViewer = new PlotViewer())
				plotViewer.ShowDialog();
		}
	}
}
