/*
 * Mutates a machine in place, with the given probability, by changing a single branch of one
 * randomly chosen state.
 */
namespace Flibs
{
	using System;

	public class SimpleMutation : IMutation
	{
		public SimpleMutation(double mutationProbability)
		{
			_mutationProbability = mutationProbability;
		}

		private double _mutationProbability;

		#region IMutation Members

		public void Mutate(Random random, Flib flib)
		{
			if (random.NextDouble() > _mutationProbability)
				return;

			MutateState(random, flib.States[random.Next(flib.States.Length)], flib.States.Length);
		}

		private void MutateState(Random random, State state, int stateCount)
		{
			int mutateIndex = random.Next(state.Branches.Length);
			state.Branches[mutateIndex] = MutateBranch(random, state.Branches[mutateIndex], stateCount);

		}

		private Branch MutateBranch(Random random, Branch branch, int stateCount)
		{
			// Half the time the branch gets a new random target; otherwise it gets a random
			// output, which may equal the old one.
			if (random.NextDouble() < 0.5)
				return new Branch(random.Next(stateCount), branch.Output);
			return new Branch(branch.StateIndex, random.Next(Branch.TARGET_COUNT));
		}
		#endregion
	}
}
