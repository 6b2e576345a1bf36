/*
 * Contract for a tweened value: applied per progress fraction, with duration, time-scale flag,
 * target check and finish callback.
 */
using UnityEngine.UI.Extensions.Tweens;

namespace UnityEngine.UI.Extensions.Tweens
{
	interface ITweenValue
	{
		void TweenValue(float floatPercentage);
		bool ignoreTimeScale { get; }
		float duration { get; }

		bool ValidTarget();
		void Finished();
	}
}
