/*
 * Declares the pluggable parts of the evolution loop: a signal source feeds inputs, a generation
 * creator rebuilds the population through IChildCreator callbacks, and crossover then mutation
 * produce each child.
 */
namespace Flibs
{
	using System;
	using System.Collections;

	/// <summary>
	/// Callbacks the generation creators use to rank flibs and breed children.
	/// </summary>
	public interface IChildCreator
	{
		Flib CreateChild(Flib firstParent, Flib secondParent);
		int GetWorstFlibIndex(IList generation);
		ICollection GetBestFlibs(ICollection flibs, int count);
		Flib GetBestFlib(ICollection generation);

	}

	public interface ICrossover
	{
		Flib CreateChild(Random random, Flib firstParent, Flib secondParent);
	}

	public interface IGenerationCreator
	{
		IList CreateGeneration(Random random, IList generation, IChildCreator childCreator);
	}

	public interface IMutation
	{
		void Mutate(Random random, Flib flib);
	}

	public interface ISignalSource
	{
		void DoStep();
		/// <summary>
		/// Called once per generation, before any DoStep of that generation.
		/// </summary>
		void Nulling();

		int Input { get; }
		int InputNext { get; }
	}
}
