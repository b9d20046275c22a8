/*
 * Keeps paired x and y series in two ArrayLists, read from or written to text files holding one
 * tab-separated pair per line.
 */
using System;
using System.Collections;
using System.IO;

namespace WinTestRunner
{
	[Serializable]
	public class PlotData
	{
		private readonly ArrayList _x = new ArrayList();
		private readonly ArrayList _y = new ArrayList();

		public PlotData(ArrayList x, ArrayList y)
		{
			_x = x;
			_y = y;
		}

		public PlotData(string fileName)
		{
			using(FileStream fileStream = File.Open(fileName, FileMode.Open))
			{
				TextReader textReader = new StreamReader(fileStream);
				string line = textReader.ReadLine();

				while(line != null)
				{
					string[] strings = line.Split('\t');
					// Each column is parsed as float, so the lists hold boxed floats, and a line
					// without a tab throws on strings[1].
					_x.Add(float.Parse(strings[0]));
					_y.Add(float.Parse(strings[1]));
					line = textReader.ReadLine();
				}
			}
		}

		public void Save(string fileName)
		{
			using(FileStream fileStream = File.Open(fileName, FileMode.Create))
			{
				TextWriter textWriter = new StreamWriter(fileStream);

				// The loop runs over the x count, so y needs at least as many items.
				for(int i=0; i<_x.Count; i++)
				{
					textWriter.WriteLine(_x[i] + "\t" + _y[i]);
				}

				textWriter.Close();
			}
		}

		public ArrayList X
		{
			get { return _x; }
		}

		public ArrayList Y
		{
			get { return _y; }
		}
	}
}
