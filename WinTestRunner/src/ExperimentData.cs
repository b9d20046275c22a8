/*
 * Holds a count alongside best, average and worst values.
 */
namespace WinTestRunner
{
	public struct ExperimentData
	{
		public int _count;
		public double _best;
		public double _average;
		public double _worst;
	}
}
