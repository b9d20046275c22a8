using System;
using Flibs;
using Xunit;

// Engine shares one static Random, which is not safe across threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinTestRunner.Tests
{
	public class EngineTests
	{
		public static ExecuteData CreateExecuteData(int stateCount, int generationSize, ICrossover crossover, IGenerationCreator generationCreator, int passCount)
		{
			return new ExecuteData(stateCount, generationSize, crossover, new SimpleMutation(0.1), 30, 10,
				new SimpleSignalSource(new int[] { 1, 1, 0 }), generationCreator, passCount, false);
		}

		[Fact]
		public void ExperimentRunsEveryGenerationAndItsBestFlibScoresItsFitness()
		{
			ExecuteData data = CreateExecuteData(6, 20, new SimpleCrossover(), new SimpleGenerationCreator(), 1);
			Engine engine = new Engine(data);
			for (int i = 0; i < data.GenerationCount; i++)
			{
				Assert.True(engine.ExecuteStep());
				Assert.InRange(engine.AverageFitness, engine.WorstFitnes, engine.BestFitness);
			}
			Assert.False(engine.ExecuteStep());

			Flib best = engine.BestFoundFlib;
			double fitness = best.Fitness;
			best.Nulling();
			data.SignalSource.Nulling();
			for (int i = 0; i < data.CheckCount; i++)
			{
				data.SignalSource.DoStep();
				best.Step(data.SignalSource.Input, data.SignalSource.InputNext);
			}
			Assert.Equal(fitness, best.Fitness);
		}
	}
}
