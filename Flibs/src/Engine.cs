/*
 * Runs a genetic search over Flib state machines that learn to predict the next symbol of a
 * signal. Each ExecuteStep resets the signal source and every Flib, feeds CheckCount symbols to
 * the whole generation, records best, worst and average scores, and keeps a clone of the best
 * machine ever seen. The configured IGenerationCreator then builds the next generation, calling
 * back into this class through IChildCreator for best and worst lookup and child creation. The
 * ExecuteData supplies every setting and strategy.
 */
namespace Flibs
{
	using System;
	using System.Collections;

	public class Engine : IChildCreator
	{
		public Engine(ExecuteData data)
		{
			_executeData = data;
			CreateRandomGeneration();
		}

		public void Execute()
		{
			while (ExecuteStep()) ;
		}

		/// <summary>
		/// Returns false once GenerationCount generations have run, which ends the loop in Execute.
		/// </summary>
		public bool ExecuteStep()
		{
			if (_stepCount >= _executeData.GenerationCount)
				return false;

			// Both the source and the machines must be reset so that every generation is scored on
			// the same symbol sequence from state 0.
			_executeData.SignalSource.Nulling();
			NullingFlibs();
			for (int i = 0; i < _executeData.CheckCount; i++)
				DoStep();

			Flib bestInGeneration = GetBestFlib(_generation);
			// The best machine is cloned because the generation creator may overwrite or reuse the
			// instance in the next generation.
			if (_bestFoundFlib == null || _bestFoundFlib.Fitness < bestInGeneration.Fitness)
				_bestFoundFlib = bestInGeneration.Clone();				

			_bestFitness = bestInGeneration.Fitness;
			_worstFitness = ((Flib)_generation[GetWorstFlibIndex(_generation)]).Fitness;
			_averageFitness = CalculateAverageFitness();

			if (_fitness < _bestFitness)
				_fitness = _bestFitness;

			_generation = _executeData.GenerationCreator.CreateGeneration(_random, _generation, this);

			_stepCount++;
			return true;
		}

		private double _fitness = 0;
		private int _stepCount = 0;
		private double _bestFitness = 0;
		private double _worstFitness = 0;
		private double _averageFitness = 0;

		private double CalculateAverageFitness()
		{
			double sum = 0;
			foreach(Flib flib in _generation)
				sum += flib.Fitness;

			return sum / _generation.Count;
		}

		private void NullingFlibs()
		{
			foreach (Flib flib in _generation)
				flib.Nulling();
		}

		/// <summary>
		/// The source advances before it is read, so the first call after Nulling reads mask[0] as
		/// input and mask[1] as the symbol to guess.
		/// </summary>
		public void DoStep()
		{
			_executeData.SignalSource.DoStep();
			foreach (Flib flib in _generation)
				flib.Step(_executeData.SignalSource.Input, _executeData.SignalSource.InputNext);
		}

		public void CreateRandomGeneration()
		{
			_generation = new ArrayList(_executeData.GenerationSize);
			while (_generation.Count < _executeData.GenerationSize)
			{
				Flib flib = CreateRandomFlib(_random, _executeData.StateCount);
				// Initial machines are always restored, regardless of IsRestoreFlibs, so every
				// state is reachable from state 0.
				new FlibRestorer().Restore(_random, flib);
				_generation.Add(flib);
			}
		}

		public static Flib CreateRandomFlib(Random random, int stateCount)
		{
			Flib flib = new Flib(stateCount);
			for (int i = 0; i < flib.States.Length; i++)
			{
				flib.States[i] = CreateRandomState(random, stateCount);
			}

			return flib;
		}

		public static State CreateRandomState(Random random, int stateCount)
		{
			State state = new State();
			for (int i = 0; i < state.Branches.Length; i++)
				state.Branches[i] = CreateRandomBranch(random, stateCount);

			return state;
		}

		public static Branch CreateRandomBranch(Random random, int stateCount)
		{
			// The target is in [0, stateCount) and the output is 0 or 1.
			return new Branch(random.Next(stateCount), random.Next(Branch.TARGET_COUNT));
		}

		public Flib GetBestFlib(ICollection generation)
		{
			Flib bestFlib = null;
			// Starting below any count means the first Flib always wins; on ties the earliest is
			// kept, and an empty collection yields null.
			double bestFitness = int.MinValue;

			foreach (Flib flib in generation)
			{
				if (bestFitness < flib.Fitness)
				{
					bestFitness = flib.Fitness;
					bestFlib = flib;
				}
			}

			return bestFlib;

		}

		private Flib this[int index]
		{
			get { return (Flib)_generation[index]; }
			set { _generation[index] = value; }
		}

		/// <summary>
		/// A linear scan that keeps the first index with the lowest fitness; an empty or
		/// one-element list yields 0.
		/// </summary>
		public int GetWorstFlibIndex(IList generation)
		{
			int worstIndex = 0;
			for (int i = 1; i < generation.Count; i++)
			{
				if (this[worstIndex].Fitness > this[i].Fitness)
					worstIndex = i;
			}

			return worstIndex;
		}

		/// <summary>
		/// The child is mutated in place, then optionally rewired so that unreachable states become
		/// reachable again.
		/// </summary>
		public Flib CreateChild(Flib firstParent, Flib secondParent)
		{
			Flib child = _executeData.Crossover.CreateChild(_random, firstParent, secondParent);
			_executeData.Mutation.Mutate(_random, child);
			
			if (_executeData.IsRestoreFlibs)
				new FlibRestorer().Restore(_random, child);
			
			return child;
		} 

		/// <summary>
		/// Keeps a list sorted by descending fitness and holding at most count items. For example,
		/// with count 2 and fitnesses 3, 5, 4 the list goes [3], then [5, 3], then 4 displaces 3 to
		/// give [5, 4]. A newcomer that only ties the last entry does not displace it. The returned
		/// items are the same instances, not clones.
		/// </summary>
		public ICollection GetBestFlibs(ICollection flibs, int count)
		{
			if (count == 0)
				return new ArrayList();

			ArrayList bestFlibs = new ArrayList();
			foreach (Flib flib in flibs) 
			{ 
				if (bestFlibs.Count == count && ((Flib)bestFlibs[count-1]).Fitness < flib.Fitness)
					bestFlibs.RemoveAt(count - 1);

				if (bestFlibs.Count < count)
				{
					bestFlibs.Add(flib);
					bestFlibs.Sort(new FlibFitnessComparer());
				}
			}

			return bestFlibs;
		}

		public double BestFitness
		{
			get { return _bestFitness; }
		}

		public double WorstFitness
		{
			get { return _worstFitness; }
		}

		public double AverageFitness
		{
			get { return _averageFitness; }
		}

		public Flib BestFoundFlib
		{
			get { return _bestFoundFlib; }
		}

		/// <summary>
		/// A single static generator is shared by every Engine, and its seed is the current tick
		/// count truncated to int.
		/// </summary>
		private static Random _random = new Random((int)DateTime.Now.Ticks);
		private ExecuteData _executeData;
		private IList _generation;
		private Flib _bestFoundFlib;

		#region Nested type: FlibFitnessComparer

		private class FlibFitnessComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				// The sign is negated so that sorting puts the highest fitness first.
				return -1 * ((Flib)x).Fitness.CompareTo(((Flib)y).Fitness);
			}
		}

		#endregion
	}
}
