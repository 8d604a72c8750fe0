using UnityEngine;
namespace Game
{
	public class Unit : MonoBehaviour
	{
		public UnitData data = new UnitData();
		public Transform hitPosition;
		public Sprite guideImage;
		[SerializeField] protected UnitHealthbar healthbar;
		[SerializeField] protected GameObject partsContainer;
		[SerializeField] protected Animator effectAnimator;
		public virtual void Init(Cave cave, UnitSpec unitSpec, ElementalTypeSpec unitElement, Vector2 spawnPos) { throw new System.NotImplementedException(); }
		public virtual void UpdateUnit() { throw new System.NotImplementedException(); }
		public virtual void UpdateTarget() { throw new System.NotImplementedException(); }
		public virtual void Kill(bool playSound = true) { throw new System.NotImplementedException(); }
		protected virtual void KillInvoke() { throw new System.NotImplementedException(); }
		public void TakeDamage(float damage, ElementalTypeSpec elementalType, bool directHit = true, bool isPisoned = false) { throw new System.NotImplementedException(); }
		public void Burn(float damage, float time) { throw new System.NotImplementedException(); }
		public void Freeze(float time) { throw new System.NotImplementedException(); }
		public void Knockback(float knockback) { throw new System.NotImplementedException(); }
		public void ApplyDark(float time) { throw new System.NotImplementedException(); }
		public void SetRenderersOrder(int order) { throw new System.NotImplementedException(); }
	}
}
