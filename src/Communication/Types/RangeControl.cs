/*
 * Clamps int or double values to min..max; max is tested first, so min greater than max yields
 * max.
 */
namespace Calderix.Communication.Types
{
	class RangeControl
	{
		public static double MinMax(double value,double min,double max)
		{
			if(value > max)
				return max;

			if(value < min)
				return min;

			return value;
		}
		
		public static int MinMax(int value,int min,int max)
		{
			if(value > max)
				return max;

			if(value < min)
				return min;

			return value;
		}
	}
}
