/*
 * Sets a sprite's alpha from fromAlpha to toAlpha over a duration; TweenAction drives Apply with
 * the timer's ratio, and Init must run before the state is entered.
 */
using UnityEngine;

namespace Common.Fsm.Action
{
	/// <summary>
	/// Fades a sprite's alpha; its other colour channels are kept.
	/// </summary>
	public class FadeTk2dSpriteAction : TweenAction
	{
		private tk2dBaseSprite sprite;
		private float fromAlpha;
		private float toAlpha;

		public FadeTk2dSpriteAction(FsmState owner, string timeReferenceName) : base(owner, timeReferenceName)
		{
		}

		public void Init(tk2dBaseSprite sprite, float fromAlpha, float toAlpha, float duration, string finishEvent)
		{
			Assertion.AssertNotNull(sprite);
			this.sprite = sprite;
			this.fromAlpha = fromAlpha;
			this.toAlpha = toAlpha;
			Init(duration, finishEvent);
		}

		protected override void Apply(float ratio)
		{
			// Color is a struct, so the alpha is changed on a copy and then written back.
			Color color = sprite.color;
			// For example, fading from 1 to 0 at ratio 0.25 gives alpha 0.75.
			color.a = fromAlpha + (toAlpha - fromAlpha) * ratio;
			sprite.color = color;
		}
	}
}
