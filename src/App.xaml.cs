using System.Windows;

namespace Photooptimizer
{
	public partial class App : Application
	{
	}
}
