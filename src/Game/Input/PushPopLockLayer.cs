using Common.Fsm;

namespace Game
{
	/// <summary>
	/// Locks input for as long as its state lasts: no processor's layer is on top meanwhile.
	/// </summary>
	public class PushPopLockLayer : FsmAction
	{
		private const string LOCK_LAYER = "Lock";

		public PushPopLockLayer(FsmState owner) : base(owner)
		{
		}

		public override void OnEnter()
		{
			InputLayerUtils.PushInputLayer(LOCK_LAYER);
		}

		public override void OnExit()
		{
			InputLayerUtils.PopInputLayer(LOCK_LAYER);
		}
	}
}
