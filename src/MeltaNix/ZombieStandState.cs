namespace MeltaNix {
	/// <summary>
	/// A zombie on its feet. Losing a leg throws it to the ground, where it goes on crawling.
	/// </summary>
	public class ZombieStandState : StateManagerBase {
		public override void BeHit(BodyPart beHitPart, SkillType beHitSkill, bool isExplode) {
			bool leg = beHitPart == BodyPart.LeftLegUpper || beHitPart == BodyPart.LeftLegBelow ||
			           beHitPart == BodyPart.RightLegUpper || beHitPart == BodyPart.RightLegBelow;
			if (leg && isExplode && !IsLock(StateLock.ChangingState | StateLock.BeingDead | StateLock.Disappear | StateLock.Appear)) {
				nextState = ZombieStateType.ChangeState;
				nextStateManager = StateManagerType.Crawl;
				UnLock(StateLock.Attacking);
				SetLock(StateLock.ChangingState);
				UpdateState();
			}
			else {
				base.BeHit(beHitPart, beHitSkill, isExplode);
			}
		}
	}
}
