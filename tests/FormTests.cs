/*
 * Drives the WinForms windows directly, finding controls by name through Controls. It waits for an
 * OutputForm run while pumping messages, round-trips PlotData through a temporary file and reads
 * FlibViewer's text. It also switches MainForm's combo boxes and clicks MainForm buttons that open
 * other windows. CloseTheWindowOpenedBy closes whatever window a click opens, using a timer.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Flibs;
using Xunit;

namespace WinTestRunner.Tests
{
	public class FormTests
	{
		[Fact]
		public void OutputFormRunsEveryPassAndEnablesItsButtons()
		{
			// Pass count 2: the wait below expects the form title to read "2" once both passes
			// have run.
			ExecuteData data = EngineTests.CreateExecuteData(6, 10, new SimpleCrossover(), new SimpleGenerationCreator(), 2);
			using (OutputForm form = new OutputForm(data))
			{
				form.Show();
				// DoEvents lets the form handle its messages on this thread; the 60 second limit
				// makes a stalled run fail at the assert instead of hanging.
				DateTime end = DateTime.Now.AddSeconds(60);
				while (form.Text != "2" && DateTime.Now < end)
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}

				Assert.Equal("2", form.Text);
				Assert.True(form.Controls["_savePlotButton"].Enabled);
				Assert.True(form.Controls["_bestPredictorButton"].Enabled);
				form.Close();
			}
		}

		[Fact]
		public void PlotDataSavesOneLineAPointAndLoadsItBack()
		{
			// GetTempFileName creates the file; the finally block removes it whether or not an
			// assert fails.
			string fileName = Path.GetTempFileName();
			try
			{
				new PlotData(new ArrayList { 1f, 2f }, new ArrayList { 3.5f, 4f }).Save(fileName);
				PlotData plotData = new PlotData(fileName);

				Assert.Equal(new object[] { 1f, 2f }, plotData.X.ToArray());
				Assert.Equal(new object[] { 3.5f, 4f }, plotData.Y.ToArray());
				// Each point is x, a tab, then y; the expected strings use the same
				// float-to-string conversion, so the check holds under any number format.
				Assert.Equal(new string[] { 1f + "\t" + 3.5f, 2f + "\t" + 4f }, File.ReadAllLines(fileName));
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void FlibViewerShowsTheStatisticsAndOneRowAState()
		{
			// Two states whose branches have distinct targets and outputs, so each cell of the
			// printed table can be told apart.
			Flib flib = new Flib(new State[] { new State(), new State() });
			flib.States[0].Branches[0] = new Branch(1, 0);
			flib.States[0].Branches[1] = new Branch(0, 1);
			flib.States[1].Branches[0] = new Branch(1, 1);
			flib.States[1].Branches[1] = new Branch(0, 0);
			ExperimentData experimentData = new ExperimentData { _count = 2, _best = 5, _average = 4, _worst = 3 };

			using (FlibViewer viewer = new FlibViewer(flib, experimentData))
			{
				viewer.Show();
				string[] lines = viewer.Controls["_richTextBox"].Text.Split('\n');

				Assert.Equal("Количество экспериментов 2", lines[0]);
				Assert.Equal("   Лучший предсказатель 5", lines[1]);
				Assert.Equal("   Средний предсказатель 4", lines[2]);
				Assert.Equal("   Худший предсказатель 3", lines[3]);
				Assert.Equal("              0         1", lines[4]);
				// Row for state 0: its index, then target and output of branch 0 (1 0) and of
				// branch 1 (0 1), under the branch headers in the previous line.
				Assert.Equal("    0     1   0     0   1", lines[5]);
				Assert.Equal("    1     1   1     0   0", lines[6]);
				viewer.Close();
			}
		}

		[Fact]
		public void MainFormChoicesFollowTheComboBoxes()
		{
			using (MainForm form = new MainForm())
			{
				ComboBox crossover = (ComboBox)form.Controls["_crossoverComboBox"];
				ComboBox generationCreator = (ComboBox)form.Controls["_generationCreatorComboBox"];
				NumericUpDown elitism = (NumericUpDown)form.Controls["_elitismNumeric"];
				NumericUpDown generationSize = (NumericUpDown)form.Controls["_generationSizeNumeric"];

				Assert.IsType<SimpleCrossover>(form.GetCrossover());
				Assert.IsType<SimpleGenerationCreator>(form.GetGenerationCreator());
				// With the default simple creator the elitism box is disabled; choosing the
				// tournament creator enables it.
				Assert.False(elitism.Enabled);

				crossover.SelectedIndex = 1;
				generationCreator.SelectedIndex = 1;
				Assert.IsType<TwoPointCrossover>(form.GetCrossover());
				Assert.IsType<TournamentGenerationCreator>(form.GetGenerationCreator());
				Assert.True(elitism.Enabled);

				// Elitism set to 50 must end at 10 once the generation size is lowered to 10.
				elitism.Value = 50;
				generationSize.Value = 10;
				Assert.Equal(10, elitism.Value);
			}
		}

		[Fact]
		public void MainFormOpensItsWindowsAndDisposesThemOnClose()
		{
			using (MainForm form = new MainForm())
			{
				form.Show();
				((NumericUpDown)form.Controls["_generationSizeNumeric"]).Value = 10;
				((NumericUpDown)form.Controls["_generationCountNumeric"]).Value = 5;

				Assert.True(CloseTheWindowOpenedBy((Button)form.Controls["_testButton"]).IsDisposed);
				Assert.True(CloseTheWindowOpenedBy((Button)form.Controls["_showPlotsButton"]).IsDisposed);

				// With the mask cleared, the test button must not open an OutputForm; opened may
				// also stay null, which IsNotType accepts.
				form.Controls["_maskTextBox"].Text = "";
				Assert.IsNotType<OutputForm>(CloseTheWindowOpenedBy((Button)form.Controls["_testButton"]));
			}
		}

		/// <summary>
		/// Returns the first window opened besides the one already open, or null if none appeared.
		/// </summary>
		static Form CloseTheWindowOpenedBy(Button button)
		{
			Form opened = null;
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				// Ticks are only delivered while a message loop runs, so this relies on the
				// clicked window running its own loop until it closes.
				timer.Tick += delegate
				{
					// The null check closes only the first extra window; the last entry of
					// OpenForms is the newest one.
					if (opened == null && Application.OpenForms.Count > 1)
					{
						opened = Application.OpenForms[Application.OpenForms.Count - 1];
						opened.Close();
					}
				};
				timer.Start();
				button.PerformClick();
			}
			return opened;
		}
	}
}
