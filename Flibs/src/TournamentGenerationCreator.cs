/*
 * Builds a fresh generation of the same size. The elitismCount best machines are carried over by
 * reference, and the rest is filled with children of tournament-selected parents.
 */
namespace Flibs
{
	using System;
	using System.Collections;

	public class TournamentGenerationCreator : IGenerationCreator
	{
		public TournamentGenerationCreator(int elitismCount)
		{
			_elitismCount = elitismCount;
		}

		private int _elitismCount;

		#region IGenerationCreator Members

		public IList CreateGeneration(Random random, IList generation, IChildCreator childCreator)
		{
			ArrayList newGeneration = new ArrayList(generation.Count);
			newGeneration.AddRange(childCreator.GetBestFlibs(generation, _elitismCount));
			while (newGeneration.Count < generation.Count)
				newGeneration.Add(childCreator.CreateChild(GetParent(generation, random), GetParent(generation, random)));

			return newGeneration;
		}

		/// <summary>
		/// A binary tournament: two random picks, which may be the same machine, and the fitter one
		/// wins, with ties going to the second.
		/// </summary>
		private Flib GetParent(IList generation, Random random)
		{
			Flib flib1 = (Flib)generation[random.Next(generation.Count)];
			Flib flib2 = (Flib)generation[random.Next(generation.Count)];
			if (flib1.Fitness > flib2.Fitness)
				return flib1;
			return flib2;
		}

		#endregion
	}
}
