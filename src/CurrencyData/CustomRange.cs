using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace CurrencyData
{
	/// <summary>
	/// A range of amounts that TextLooper counts through; it shows min.
	/// </summary>
	public struct CustomRange
	{
		public float min;
		public float max;

		public CustomRange (float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	/// <summary>
	/// Moves a CustomRange for DOTween.To: both ends go from the start range to the end range.
	/// </summary>
	public class CustomRangePlugin : ABSTweenPlugin<CustomRange, CustomRange, NoOptions>
	{
		public override CustomRange Evaluate (CustomRange startValue, CustomRange endValue, float t)
		{
			return new CustomRange (startValue.min + (endValue.min - startValue.min) * t, startValue.max + (endValue.max - startValue.max) * t);
		}
	}
}
