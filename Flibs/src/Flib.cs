/*
 * A two-input finite-state machine scored by how often the output on its chosen branch matches the
 * next signal symbol. The state-count constructor leaves every slot null, so the states must be
 * filled before Step is called.
 */
namespace Flibs
{
	public class Flib
	{
		public Flib(int stateCount)
		{
			_states = new State[stateCount];
		}

		public Flib(State[] states)
		{
			_states = states;
		}

		/// <summary>
		/// The input must index a branch, so it must be 0 or 1. A hit is counted before the machine
		/// moves to the branch target.
		/// </summary>
		public void Step(int input, int output)
		{
			Branch nextBranch = _states[_curStateIndex].Branches[input];
			if (nextBranch.Output == output)
				_guessCount++;

			_curStateIndex = nextBranch.StateIndex;
		}

		public double Fitness
		{
			get
			{
				return _guessCount;
			}
		}

		public void Nulling()
		{
			_guessCount = 0;
			_curStateIndex = 0;
		}

		public State[] States
		{
			get { return _states; }
		}


		/// <summary>
		/// Deep-copies the states and also copies the current state and the score.
		/// </summary>
		public Flib Clone()
		{
			Flib clone = new Flib(_states.Length);
			clone._curStateIndex = _curStateIndex;
			clone._guessCount = _guessCount;
			for (int i = 0; i < _states.Length; i++)

				clone.States[i] = _states[i].Clone();

			return clone;
		}

		private State[] _states;
		private int _curStateIndex = 0;
		private double _guessCount = 0;
	}
}
