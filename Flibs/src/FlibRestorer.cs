/*
 * Rewires a machine in place so that every state is reachable from state 0.
 */
namespace Flibs
{
	using System.Collections;

	public class FlibRestorer
	{
		public void Restore(System.Random random, Flib flib)
		{
			// A SortedList is used as a set of reachable state indexes, and its positional GetKey
			// allows a random member to be picked.
			SortedList states = InitIndexesList(flib);
				
			for (int i = 0; i < flib.States.Length; i++)
			{
				if (states.Contains(i))
					continue;

				int randomIndex = (int)states.GetKey(random.Next(states.Count));
				int randomInput = random.Next(flib.States[i].Branches.Length);

				// State i takes over the old target of a random reachable state r on a random
				// input, and r is redirected to i. This makes i reachable while keeping whatever r
				// used to lead to reachable through i.
				flib.States[i].Branches[randomInput] = new Branch(flib.States[randomIndex].Branches[randomInput].StateIndex, flib.States[i].Branches[randomInput].Output);
				flib.States[randomIndex].Branches[randomInput] = new Branch(i, flib.States[randomIndex].Branches[randomInput].Output);
				AddIndex(states, i, flib);
			}
		}

		private SortedList InitIndexesList(Flib flib)
		{
			SortedList indexes = new SortedList();
			AddIndex(indexes, 0, flib);
			return indexes;
		}

		private void AddIndex(SortedList indexes, int index, Flib flib)
		{
			// The index is marked before recursing, which stops the search on cycles.
			indexes[index] = 0;
			foreach (Branch branch in flib.States[index].Branches)
				if (!indexes.Contains(branch.StateIndex))
					AddIndex(indexes, branch.StateIndex, flib);
		}
	}
}
