/*
 * Builds a child from the first parent with a block of states copied from the second parent, where
 * each block edge is a state blended from both parents.
 */
namespace Flibs
{
	using System;

	public class TwoPointCrossover : ICrossover
	{
		#region ICrossover Members

		public Flib CreateChild(Random random, Flib firstParent, Flib secondParent)
		{
			Flib child = firstParent.Clone();
			// The first index is in [1, Length-2] and the second in [first+1, Length-1], so at
			// least three states are needed. For example, with 5 states and indexes 2 and 4, state
			// 1 is blended, states 2 and 3 come from the second parent, state 4 is blended in
			// reverse and state 0 stays from the first.
			int crossoverIndex1 = random.Next(1, child.States.Length-1);
			int crossoverIndex2 = random.Next(crossoverIndex1+1, child.States.Length);
			child.States[crossoverIndex1 - 1] = CreateState(random, firstParent.States[crossoverIndex1 - 1], secondParent.States[crossoverIndex1 - 1]);
			child.States[crossoverIndex2] = CreateState(random, secondParent.States[crossoverIndex2], firstParent.States[crossoverIndex2]);
			for (int i = crossoverIndex1; i < crossoverIndex2; i++)
				child.States[i] = secondParent.States[i].Clone();

			// This clears the score and position cloned from the first parent, so the child starts
			// unscored.
			child.Nulling();
			return child;
		}

		private State CreateState(Random random, State firstState, State secondState)
		{
			State state = new State();
			// With two branches, 0 takes both branches from the second state, and 1 takes branch 0
			// from the first state and branch 1 from the second.
			int crossoverIndex = random.Next(state.Branches.Length);
			for (int i = 0; i < state.Branches.Length; i++)
			{
				if (i < crossoverIndex)
					state.Branches[i] = firstState.Branches[i].Clone();
				else 
					state.Branches[i] = secondState.Branches[i].Clone();
			}

			return state;
		}

		#endregion
	}
}
