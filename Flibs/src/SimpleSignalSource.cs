/*
 * Replays a fixed mask cyclically. Nulling sets the position to -1 so that the first DoStep reads
 * mask[0]. The values must be valid branch indexes, and an empty mask makes the modulo throw.
 */
namespace Flibs
{


	public class SimpleSignalSource : ISignalSource
	{
		public void DoStep()
		{
			_state++;
		}

		public SimpleSignalSource(int[] mask)
		{
			Nulling();
			_mask = mask;
		}

		public int Input
		{
			get { return _mask[_state % _mask.Length]; }
		}
	
		public int InputNext
		{
			get { return _mask[(_state+1) % _mask.Length]; }
		}

		private int _state;
		private int[] _mask;

		#region ISignalSource Members


		public void Nulling()
		{
			_state = -1;
		}
		#endregion
	}
}
