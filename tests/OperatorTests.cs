/*
 * Checks the flib operators on fixed random seeds, so every failure repeats. FlibRestorer must
 * leave every state reachable from state 0. SimpleMutation must change nothing at rate 0 and
 * exactly one branch at rate 1. The two crossovers must build children whose branches each come
 * from a parent. CreateParent encodes the parent in each branch's output, so a child's origin can
 * be read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flibs;
using Xunit;

namespace WinTestRunner.Tests
{
	public class OperatorTests
	{
		/// <summary>
		/// State s of the first parent goes to s with output 0, of the second to s + 1 with
		/// output 1, so each branch tells which parent it came from.
		/// </summary>
		private static Flib CreateParent(int stateCount, int parent)
		{
			Flib flib = new Flib(stateCount);
			for (int s = 0; s < stateCount; s++)
			{
				flib.States[s] = new State();
				for (int b = 0; b < Branch.TARGET_COUNT; b++)
					flib.States[s].Branches[b] = new Branch((s + parent) % stateCount, parent);
			}
			return flib;
		}

		[Fact]
		public void RestoredFlibsReachEveryStateFromStateZero()
		{
			Random random = new Random(1);
			for (int n = 0; n < 50; n++)
			{
				Flib flib = Engine.CreateRandomFlib(random, 8);
				new FlibRestorer().Restore(random, flib);

				// Depth-first walk over branch targets from state 0; all 8 states must be reached.
				HashSet<int> reached = new HashSet<int> { 0 };
				Stack<int> open = new Stack<int>(reached);
				while (open.Count > 0)
					foreach (Branch branch in flib.States[open.Pop()].Branches)
						if (reached.Add(branch.StateIndex))
							open.Push(branch.StateIndex);
				Assert.Equal(8, reached.Count);
			}
		}

		[Fact]
		public void MutationChangesOneBranchOnlyWhenItFires()
		{
			Random random = new Random(2);
			for (int n = 0; n < 50; n++)
			{
				Flib flib = Engine.CreateRandomFlib(random, 5);
				Branch[] before = flib.States.SelectMany(s => s.Branches).ToArray();
				new SimpleMutation(0).Mutate(random, flib);
				Assert.Equal(before, flib.States.SelectMany(s => s.Branches));

				new SimpleMutation(1).Mutate(random, flib);
				Branch[] after = flib.States.SelectMany(s => s.Branches).ToArray();
				int changed = 0;
				for (int i = 0; i < before.Length; i++)
				{
					// Unchanged branches keep their object, so a differing reference marks the
					// replaced branch.
					if (ReferenceEquals(before[i], after[i]))
						continue;
					changed++;
					// The replaced branch may differ in its target or its output, not both.
					Assert.True(before[i].StateIndex == after[i].StateIndex || before[i].Output == after[i].Output);
				}
				Assert.Equal(1, changed);
			}
		}

		[Fact]
		public void TwoPointChildTakesEachBranchFromAParentAndStartsUnscored()
		{
			Flib first = CreateParent(6, 0), second = CreateParent(6, 1);
			// One correct step gives the first parent fitness 1, so the child's fitness 0 shows it
			// does not inherit the score.
			first.Step(0, 0);
			for (int seed = 0; seed < 30; seed++)
			{
				Flib child = new TwoPointCrossover().CreateChild(new Random(seed), first, second);
				Assert.Equal(0, child.Fitness);
				for (int s = 0; s < 6; s++)
				{
					for (int b = 0; b < Branch.TARGET_COUNT; b++)
					{
						Branch branch = child.States[s].Branches[b];
						// The output names the parent, and the target must match that parent's
						// branch at the same state and branch position.
						Flib parent = branch.Output == 0 ? first : second;
						Assert.Equal(parent.States[s].Branches[b].StateIndex, branch.StateIndex);
					}
				}
			}
		}

		[Fact]
		public void SimpleCrossoverPointStateTakesItsLastBranchFromTheSecondParent()
		{
			Flib first = CreateParent(1, 0), second = CreateParent(1, 1);
			for (int seed = 0; seed < 20; seed++)
				Assert.Equal(1, new SimpleCrossover().CreateChild(new Random(seed), first, second).States[0].Branches[1].Output);
		}
	}
}
