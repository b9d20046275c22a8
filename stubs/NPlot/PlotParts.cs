// Stands in for the plotting library NPlot, which is not available here: the types of the surface's
// properties that the forms set, all to null, so they hold nothing.
namespace NPlot
{
	public class Legend
	{
	}

	public class Axis
	{
	}
}

namespace NPlot.Windows
{
	public class RightMenu
	{
	}
}
