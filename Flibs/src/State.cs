/*
 * A machine state with one branch per input value (0 or 1). Clone deep-copies every branch, so all
 * of them must be non-null.
 */
namespace Flibs
{
	public class State
	{
		public State()
		{
			_branches = new Branch[2];
		}

		public State Clone()
		{
			State clone = new State();
			clone._branches = new Branch[_branches.Length];
			for (int i = 0; i < _branches.Length; i++)
				clone._branches[i] = _branches[i].Clone();

			return clone;
		}

		private Branch[] _branches;

		public Branch[] Branches
		{
			get { return _branches; }
		}
	}
}
