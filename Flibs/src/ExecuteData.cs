/*
 * Holds the settings and strategy objects for one Engine run, set once through the constructor
 * with no checks on the values.
 */
namespace Flibs
{
	public class ExecuteData
	{
		public ExecuteData(int stateCount, int generationSize, ICrossover crossover, IMutation mutation, int checkCount, int generationCount, ISignalSource signalSource, IGenerationCreator generationCreator, int passCount, bool isRestoreFlibs)
		{
			_stateCount = stateCount;
			_generationSize = generationSize;
			_crossover = crossover;
			_mutation = mutation;
			// This is the number of signal symbols fed to each machine per generation, and so the
			// highest score a machine can reach.
			_checkCount = checkCount;
			// This is how many times ExecuteStep will evolve before returning false.
			_generationCount = generationCount;
			_signalSource = signalSource;
			_generationCreator = generationCreator;
			_passCount = passCount;
			// When false, children from crossover and mutation may contain states that state 0
			// cannot reach.
			_isRestoreFlibs = isRestoreFlibs;
		}

		private int _stateCount;
		private int _generationSize;
		private ICrossover _crossover;
		private IMutation _mutation;
		private int _checkCount;
		private int _generationCount;
		private ISignalSource _signalSource;
		private IGenerationCreator _generationCreator;
		private int _passCount;
		private readonly bool _isRestoreFlibs;

		public int StateCount
		{
			get { return _stateCount; }
		}

		public int GenerationSize
		{
			get { return _generationSize; }
		}

		public ICrossover Crossover
		{
			get { return _crossover; }
		}

		public IMutation Mutation
		{
			get { return _mutation; }
		}

		public int CheckCount
		{
			get { return _checkCount; }
		}

		public int GenerationCount
		{
			get { return _generationCount; }
		}

		public ISignalSource SignalSource
		{
			get { return _signalSource; }
		}

		public IGenerationCreator GenerationCreator
		{
			get { return _generationCreator; }
		}

		public int PassCount
		{
			get { return _passCount; }
		}

		public bool IsRestoreFlibs
		{
			get { return _isRestoreFlibs; }
		}
	}
}
