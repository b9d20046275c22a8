// Stands in for the plotting library NPlot, which is not available here: only what the forms use.
namespace NPlot
{
	using System.Collections;
	using System.Drawing;

	/// <summary>
	/// A curve of y values against x values, drawn by PlotSurface2D as one polyline.
	/// </summary>
	public class LinePlot
	{
		public LinePlot(IList dataValues, IList abscissaData)
		{
			_dataValues = dataValues;
			_abscissaData = abscissaData;
		}

		private IList _dataValues;
		private IList _abscissaData;
		private string _label = "";
		private Color _color = Color.Black;

		public IList DataValues
		{
			get { return _dataValues; }
		}

		public IList AbscissaData
		{
			get { return _abscissaData; }
		}

		public string Label
		{
			get { return _label; }
			set { _label = value; }
		}

		public Color Color
		{
			get { return _color; }
			set { _color = value; }
		}
	}
}
