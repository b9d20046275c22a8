/*
 * Builds small experiments with one fixed mutation rate and signal pattern, runs Engine on them
 * and checks the results against what the flibs and operators must produce. One test runs every
 * generation and then replays the best flib on a reset signal to reproduce its fitness. Others
 * check GetBestFlibs ordering and truncation, and how the two generation creators rebuild a
 * generation. ObservingCreator sits between Engine and a real creator to capture the generation,
 * its scores and the result.
 */
using System;
using System.Collections;
using System.Linq;
using Flibs;
using Xunit;

// Engine shares one static Random, which is not safe across threads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinTestRunner.Tests
{
	public class EngineTests
	{
		/// <summary>
		/// Only sizes, operators and pass count vary between callers; SimpleMutation(0.1) sits
		/// between the rates 0 (never fires) and 1 (always fires) used in OperatorTests.
		/// </summary>
		public static ExecuteData CreateExecuteData(int stateCount, int generationSize, ICrossover crossover, IGenerationCreator generationCreator, int passCount)
		{
			return new ExecuteData(stateCount, generationSize, crossover, new SimpleMutation(0.1), 30, 10,
				new SimpleSignalSource(new int[] { 1, 1, 0 }), generationCreator, passCount, false);
		}

		/// <summary>
		/// A one-state flib that has guessed fitness times.
		/// </summary>
		public static Flib CreateScoredFlib(int fitness)
		{
			State state = new State();
			state.Branches[0] = new Branch(0, 0);
			state.Branches[1] = new Branch(0, 0);
			Flib flib = new Flib(new State[] { state });
			// Both branches loop back to state 0 with output 0, so each Step(0, 0) predicts the
			// next input 0 correctly and adds one; fitness 7 takes seven steps.
			for (int i = 0; i < fitness; i++)
				flib.Step(0, 0);
			return flib;
		}

		[Fact]
		public void ExperimentRunsEveryGenerationAndItsBestFlibScoresItsFitness()
		{
			ExecuteData data = CreateExecuteData(6, 20, new SimpleCrossover(), new SimpleGenerationCreator(), 1);
			Engine engine = new Engine(data);
			for (int i = 0; i < data.GenerationCount; i++)
			{
				// ExecuteStep must return true once per generation and false after the last, as
				// the next assert checks.
				Assert.True(engine.ExecuteStep());
				// InRange takes the value, then the low and high bounds, so the average must lie
				// between worst and best.
				Assert.InRange(engine.AverageFitness, engine.WorstFitness, engine.BestFitness);
			}
			Assert.False(engine.ExecuteStep());

			Flib best = engine.BestFoundFlib;
			double fitness = best.Fitness;
			// The flib and the signal source are both reset so that CheckCount replayed steps
			// should reproduce the recorded fitness exactly.
			best.Nulling();
			data.SignalSource.Nulling();
			for (int i = 0; i < data.CheckCount; i++)
			{
				data.SignalSource.DoStep();
				best.Step(data.SignalSource.Input, data.SignalSource.InputNext);
			}
			Assert.Equal(fitness, best.Fitness);
		}

		[Fact]
		public void GetBestFlibsKeepsAtMostCountHighestFirst()
		{
			Engine engine = new Engine(CreateExecuteData(3, 2, new SimpleCrossover(), new SimpleGenerationCreator(), 1));
			// Fitness 3, 7, 1, 9, 5 in that order, so sorting must actually reorder the list.
			ArrayList flibs = new ArrayList(new int[] { 3, 7, 1, 9, 5 }.Select(CreateScoredFlib).ToList());

			// Count 3 keeps 9, 7, 5; a count above the list size returns all five sorted; count 0
			// returns an empty list.
			Assert.Equal(new double[] { 9, 7, 5 }, engine.GetBestFlibs(flibs, 3).Cast<Flib>().Select(f => f.Fitness));
			Assert.Equal(new double[] { 9, 7, 5, 3, 1 }, engine.GetBestFlibs(flibs, 10).Cast<Flib>().Select(f => f.Fitness));
			Assert.Empty(engine.GetBestFlibs(flibs, 0));
		}

		[Fact]
		public void TournamentCreatorKeepsTheEliteAndTheGenerationSize()
		{
			ObservingCreator creator = new ObservingCreator(new TournamentGenerationCreator(3));
			new Engine(CreateExecuteData(6, 12, new TwoPointCrossover(), creator, 1)).ExecuteStep();

			Assert.Equal(12, creator.After.Count);
			// The three highest scores in descending order; After[i] must be the Before flib with
			// the i-th highest score, so the elite are both kept and ordered.
			double[] topFitness = creator.Fitness.OrderByDescending(f => f).Take(3).ToArray();
			for (int i = 0; i < 3; i++)
			{
				int index = creator.Before.IndexOf(creator.After[i]);
				Assert.True(index >= 0);
				Assert.Equal(topFitness[i], creator.Fitness[index]);
			}
			// Every slot past the elite must hold a new flib, not one carried over.
			for (int i = 3; i < 12; i++)
				Assert.DoesNotContain(creator.After[i], creator.Before.Cast<object>());
		}

		[Fact]
		public void SimpleCreatorPutsTheChildInPlaceOfTheWorstFlib()
		{
			ObservingCreator creator = new ObservingCreator(new SimpleGenerationCreator());
			new Engine(CreateExecuteData(6, 12, new SimpleCrossover(), creator, 1)).ExecuteStep();

			// Array.IndexOf finds the first minimum, so on ties the earliest worst flib is the one
			// expected to be replaced.
			int worstIndex = Array.IndexOf(creator.Fitness, creator.Fitness.Min());
			Assert.Equal(12, creator.After.Count);
			for (int i = 0; i < 12; i++)
			{
				// Only the worst slot gets a new object; every other slot must hold the same
				// reference at the same index.
				if (i == worstIndex)
					Assert.DoesNotContain(creator.After[i], creator.Before.Cast<object>());
				else
					Assert.Same(creator.Before[i], creator.After[i]);
			}
		}

		/// <summary>
		/// Records the generation the engine hands over, with its scores, and what the creator
		/// makes of it.
		/// </summary>
		private class ObservingCreator : IGenerationCreator
		{
			public ObservingCreator(IGenerationCreator creator)
			{
				_creator = creator;
			}

			private readonly IGenerationCreator _creator;
			public ArrayList Before;
			public double[] Fitness;
			public IList After;

			public IList CreateGeneration(Random random, IList generation, IChildCreator childCreator)
			{
				// A copy keeps the old order and members even if the inner creator changes the
				// passed list.
				Before = new ArrayList(generation);
				// Scores are read before creation, while they still belong to the generation being
				// replaced.
				Fitness = Before.Cast<Flib>().Select(f => f.Fitness).ToArray();
				After = _creator.CreateGeneration(random, generation, childCreator);
				return After;
			}
		}
	}
}
