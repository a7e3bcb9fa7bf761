/*
 * Runs a spawned environment object or gift through a lifecycle of growing in, optionally waiting
 * to expire, and being removed, advanced each frame by Update according to the SpawnKind given to
 * Init. BeHit plays a hit effect turned by the impact point and counts health down; at zero it
 * moves the object to BeDestroy, which the frame updates turn into a sound and destroy effect.
 * Environment objects hand themselves back to EnvironmentManager when done, while gifts shrink
 * away over timeScale when they expire. Init must run first, since Awake leaves the object in the
 * inert Destroyed state.
 */
namespace MeltaNix
{
	using FendaRel;
	using System;
	using System.Linq;
	using UnityEngine;

	public class DestructibleObject : MonoBehaviour
	{
		public EffectSurface effectType = EffectSurface.Wall;

		// enum loại đối tượng
		public DynamicObjectKind typeDynamicObject;

		// enum trạng thái của object
		private eState currentState;

		// Hình dạng lúc xm
		// Biến cho hiệu ứng xm
		public AnimationCurve DienAnim; //hieu ung dien PVZ
		// tg scl
		public float timeScale;

		// tg è tại chỗ
		public float timeAutoDestroy;

		// hieu ung khi xuat hien
		public string strCreateEffect;

		// hieu ứng khi nhặt(neu la qua) hoac dapj vo
		public string strDestroyEffect;

		// so lan bi dong vao
		public int heath;
		/// <summary>
		/// Hits left; filled from heath by Init and lowered by one per BeHit.
		/// </summary>
		private int currentHealth;
		/// <summary>
		/// True when the object left by expiring rather than by hits; a gift then skips its destroy
		/// effect.
		/// </summary>
		private bool autoDes;
		private int k = 1000;

		/// <summary>
		/// Shared timer: counts up while growing in, down while waiting and while shrinking.
		/// </summary>
		private float t;
		private Vector3 lastLocalScale;
		private GameObject goEffCreate;

		private SpawnKind type;

		private void Awake()
		{
			lastLocalScale = transform.localScale;
			currentState = eState.Destroyed;
			autoDes = true;
		}

		internal void BeHit(Vector3 pointHit, HitType typeGun)
		{
			string particle = string.Empty;
			if (typeGun == HitType.ShotGun)
			{
				particle = EffectPaths.GetPathEffByID(EffectId.ShotGunHitWall);
			}
			else
			{
				particle = EffectPaths.GetPathEffByID(EffectId.GunHitWall); ;
			}

			GameObject go = SingletonMono<EffectManager>.instance.SpawnEff(particle);

			if (go != null)
			{
				go.GetComponent<EffectBase>().Emit();
				string dirTarget = "z";
				// The effect sits under this object just long enough to read its impact point in
				// local space for DirectionEff, then returns to its former parent.
				GameObject parent = go.transform.parent.gameObject;
				go.transform.parent = this.gameObject.transform;
				go.transform.position = pointHit;
				// transform, myPos,xSize,ySize,zSize,dirEff:
				DirectionEff(go.transform, go.transform.localPosition, 0, 0, 0, dirTarget);

				go.transform.parent = parent.transform;
			}

			currentHealth--;

			// Hits during BeDestroy or Destroying do not restart destruction.
			if (currentHealth <= 0 && currentState != eState.Destroying &&
				currentState != eState.BeDestroy)
			{
				currentState = eState.BeDestroy;
				t = timeScale;
			}
		}

		/// <summary>
		/// Equal when the values differ by under 0.001: (a − b) × 1000 is truncated toward zero, so
		/// 0.5 and 0.5004 give −0.4 → 0 → true, while 0.5 and 0.502 give −2 → false.
		/// </summary>
		private bool CompareFloat(float a, float b)
		{
			return ((int)((a * k * k - b * k * k) / k)) == 0;
		}

		public bool Destroyed()
		{
			return currentHealth <= 0;
		}

		/// <summary>
		/// Later face checks override earlier ones; with all sizes 0, as BeHit passes, a coordinate
		/// near zero matches both its positive and negative test, so the negative face wins, e.g. a
		/// local x near 0 alone gives "-x".
		/// </summary>
		private void DirectionEff(Transform transform, Vector3 myPos, float xSize, float ySize, float zSize
					, string dirEff)
		{
			transform.localRotation = Quaternion.Euler(0, 0, 0);
			int x = 0;
			int y = 0;
			int z = 0;
			string dirFrom = string.Empty;

			if (CompareFloat(myPos.x, xSize / 2))
				dirFrom = "x";

			if (CompareFloat(myPos.x, -xSize / 2))
				dirFrom = "-x";

			if (CompareFloat(myPos.y, ySize / 2))
				dirFrom = "y";

			if (CompareFloat(myPos.y, -ySize / 2))
				dirFrom = "-y";

			if (CompareFloat(myPos.z, zSize / 2))
				dirFrom = "z";

			if (CompareFloat(myPos.z, -zSize / 2))
				dirFrom = "-z";

			// dirEff is passed as GetTran's dirFrom and the detected face as dirTo.
			GetTran(out x, out y, out z, dirEff, dirFrom);
			LogNe(x, y, z);
			transform.localRotation = Quaternion.Euler(x, y, z);
		}

		/// <summary>
		/// Each axis named in neither string gets a quarter turn (−90° for x, 90° for y or z), plus
		/// a half turn of the same sign if either string has a minus; nothing turns when dirTo is
		/// empty or one string contains the other. "z" and "-x" give (0, 270, 0).
		/// </summary>
		private void GetTran(out int x, out int y, out int z, string dirFrom, string dirTo)
		{
			x = 0;
			y = 0;
			z = 0;
			if (dirTo != string.Empty)
			{
				int xx = -1, yy = 1, zz = 1;
				string dir = dirFrom + dirTo;
				if (dir.Contains("x"))
					xx = 0;

				if (dir.Contains("y"))
					yy = 0;

				if (dir.Contains("z"))
					zz = 0;

				if (dirFrom.Contains(dirTo) || dirTo.Contains(dirFrom))
				{
					xx = 0;
					yy = 0;
					zz = 0;
				}

				x = xx * 90;
				y = yy * 90;
				z = zz * 90;

				if (dir.Contains("-"))
				{
					x += xx * 180;
					y += yy * 180;
					z += zz * 180;
				}
			}
		}

		/// <summary>
		/// Health is refilled and the object grows from scale 0.01 toward lastLocalScale, now one;
		/// the create effect is kept for gifts to release later, and the destroy effect is only
		/// registered through InitEff.
		/// </summary>
		public void Init(SpawnKind typeObject)
		{
			lastLocalScale = Vector3.one;
			currentHealth = heath;
			currentState = eState.New;

			t = 0.001f;
			transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

			autoDes = false;
			type = typeObject;
			if (strCreateEffect != string.Empty)
			{
				goEffCreate = SingletonMono<EffectManager>.instance.SpawnEff(strCreateEffect);
				goEffCreate.transform.position = transform.position;
			}

			if (strDestroyEffect != string.Empty)
				SingletonMono<EffectManager>.instance.InitEff(strDestroyEffect);
		}

		private void LogNe(int a, int b, int c)
		{
		}

		private void Update()
		{
			switch (type)
			{
				case SpawnKind.Gift:
					UpdateStateGift();
					break;

				case SpawnKind.Environment:
					UpdateStateEnvironment();
					break;
			}
		}

		/// <summary>
		/// Environment objects snap to full scale, wait timeScale, then count down timeAutoDestroy;
		/// 0 keeps them until hit.
		/// </summary>
		private void UpdateStateEnvironment()
		{
			switch (currentState)
			{
				case eState.New:
					t += Time.deltaTime;
					transform.localScale = lastLocalScale;
					if (t >= timeScale)
					{
						currentState = eState.Created;
						t = timeAutoDestroy;
					}
					break;

				case eState.Created:
					if (timeAutoDestroy != 0)
					{
						t -= Time.deltaTime;
						if (t <= 0)
						{
							t = timeScale;
							currentState = eState.Destroying;
							autoDes = true;
						}
					}
					break;

				// Hit objects vanish at once, play the explosion sound and are removed next frame.
				case eState.BeDestroy:
					transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
					currentState = eState.Destroy;
					SingletonMono<SoundManager>.instance.PlayAudio2D(EffectPaths.GetPathEffByID(EffectId.Grenades_Explose));
					break;

				case eState.Destroying:
					currentState = eState.Destroy;
					break;

				// Spawns the destroy effect and returns the object to EnvironmentManager;
				// Destroyed then does nothing.
				case eState.Destroy:
					if (strDestroyEffect != string.Empty)
					{
						SingletonMono<EffectManager>.instance.SpawnEff(strDestroyEffect).transform.position = transform.position;
					}
					SingletonMono<EnvironmentManager>.instance.DestroyEnvironment(this.gameObject, typeDynamicObject);
					currentState = eState.Destroyed;
					break;
			}
		}

		// Logic xử lý nhặt item gift
		private void UpdateStateGift()
		{
			Vector3 scale;
			switch (currentState)
			{
				case eState.New:
					t += Time.deltaTime;
					// The curve drives the grow-in: with timeScale 0.5, a curve value of 0.5 gives
					// full scale.
					scale = lastLocalScale * DienAnim.Evaluate(t) / timeScale;
					transform.localScale = scale;
					if (t >= timeScale)
					{
						currentState = eState.Created;
						t = timeAutoDestroy;
					}
					break;

				case eState.Created:
					if (timeAutoDestroy != 0)
					{
						t -= Time.deltaTime;
						if (t <= 0)
						{
							t = timeScale;
							currentState = eState.Destroying;
							autoDes = true;
						}
					}
					break;

				case eState.BeDestroy:
					transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
					currentState = eState.Destroy;
					SingletonMono<SoundManager>.instance.PlayAudio2D(EffectPaths.GetPathEffByID(EffectId.GetGift));
					break;

				// Expired gifts shrink linearly, half size at t = timeScale / 2; t becomes 0.001
				// once it runs out.
				case eState.Destroying:
					t -= Time.deltaTime;
					if (t <= 0)
					{
						t = 0.001f;
						currentState = eState.Destroy;
					}
					scale = lastLocalScale * t / timeScale;
					transform.localScale = scale;
					break;

				case eState.Destroy:
					// Gifts release their create effect and spawn the destroy effect only when
					// brought down by hits, not on expiry.
					if (goEffCreate != null)
					{
						SingletonMono<EffectManager>.instance.DeSpawnEff(goEffCreate.transform);
					}

					if (!autoDes && strDestroyEffect != string.Empty)
					{
						SingletonMono<EffectManager>.instance.SpawnEff(strDestroyEffect).transform.position = transform.position;
					}
					currentState = eState.Destroyed;
					break;
			}
		}

		/// <summary>
		/// State của đối tương động
		/// </summary>
		private enum eState
		{
			New,
			Created,
			BeDestroy,
			Destroying,
			Destroy,
			Destroyed
		}
	}
}
