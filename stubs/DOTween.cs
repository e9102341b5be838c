// Stand-in for the DOTween plug-in's DOTweenAnimation component (DG.Tweening): there is no renderer
// here, so a tween has nothing to animate and its calls do nothing.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : Behaviour
	{
		public void DORestart(bool fromHere = false)
		{
		}

		public void DOPlay()
		{
		}
	}
}
