/*
 * Breeds a child by one-point crossover over states, with a second one-point crossover over
 * branches inside the state at the cut.
 */
namespace Flibs
{
	using System;

	public class SimpleCrossover : ICrossover
	{
		#region ICrossover Members

		/// <summary>
		/// One-point crossover: states before the point come from the first parent, after it from
		/// the second.
		/// </summary>
		public virtual Flib CreateChild(Random random, Flib firstParent, Flib secondParent)
		{
			Flib child = new Flib(firstParent.States.Length);
			// For 4 states and cut 2: states 0-1 come from the first parent, state 3 from the
			// second, and state 2 is mixed.
			int crossoverIndex = random.Next(child.States.Length);
			for (int i = 0; i < child.States.Length; i++)
			{
				if (i < crossoverIndex)
					child.States[i] = firstParent.States[i].Clone();
				else if (i > crossoverIndex)
					child.States[i] = secondParent.States[i].Clone();
				else
					child.States[i] = CreateState(random, firstParent.States[i], secondParent.States[i]);

			}

			return child;
		}

		private State CreateState(Random random, State firstState, State secondState)
		{
			State state = new State();
			// A cut of 0 takes every branch from the second state.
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
