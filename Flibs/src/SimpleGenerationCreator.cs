/*
 * Steady-state replacement: one child of the best machine and a randomly chosen one (possibly the
 * best itself) overwrites the worst, and the same list is returned.
 */
namespace Flibs
{
	using System;
	using System.Collections;

	public class SimpleGenerationCreator : IGenerationCreator
	{
		#region IGenerationCreator Members

		public IList CreateGeneration(Random random, IList generation, IChildCreator childCreator)
		{
			Flib firstParent = childCreator.GetBestFlib(generation);
			Flib secondParent = (Flib)generation[random.Next(generation.Count)];
			generation[childCreator.GetWorstFlibIndex(generation)] = childCreator.CreateChild(firstParent, secondParent);

			return generation;
		}

		#endregion
	}
}
