/*
 * Controls one thrown item that flies under 2D physics, is graded when the player smashes it, and
 * hits the first live enemy it then overlaps. Init must run first: it caches components, copies id
 * and sprite from a template object, applies level tint and gravity, and launches the item. Smash
 * stores a 0–3 grade, which Update uses to size the amount passed to Heal before handing the
 * object back through RemoveProj.
 */
using System;
using UnityEngine;

public class Projectile : MonoBehaviour
{
	/// <summary>
	/// Copied from the template in Init; ids of 200 and above take the tint, slow-down and graded
	/// negative Heal paths.
	/// </summary>
	public int id;

	public bool bSmash;

	/// <summary>
	/// Set on the first enemy hit, so the item hits once and can no longer be smashed or eaten.
	/// </summary>
	public bool bExploded;

	public bool bUse;

	/// <summary>
	/// Limits HelpingSlow to one request per launch.
	/// </summary>
	public bool bHelped;

	public int Judgement;

	public Vector2 TestVelo;

	public float TestCalcGravityZ;

	private GameScript MyGame;

	private Transform MyTrans;

	private tk2dSprite MyTk2dSprite;

	public Rigidbody2D MyRigidbody2D;

	private tk2dSpriteAnimator MyTk2dSpriteAnimator;

	private Effect_Shade MyShade;

	/// <summary>
	/// TargetGo must carry Projectile and tk2dSprite, read without null checks; its animator is
	/// optional.
	/// </summary>
	public void Init(GameScript NewGame, Vector3 SpawnPos, Vector2 NewVelocity, GameObject TargetGo)
	{
		// Components are looked up only on the first Init and kept for later launches.
		if (this.MyTk2dSprite == null)
		{
			this.MyTk2dSprite = base.GetComponent<tk2dSprite>();
		}
		if (this.MyRigidbody2D == null)
		{
			this.MyRigidbody2D = base.GetComponent<Rigidbody2D>();
		}
		if (this.MyTk2dSpriteAnimator == null)
		{
			this.MyTk2dSpriteAnimator = base.GetComponent<tk2dSpriteAnimator>();
		}
		if (this.MyShade == null)
		{
			this.MyShade = base.GetComponent<Effect_Shade>();
		}
		this.MyGame = NewGame;
		this.Judgement = 0;
		this.bSmash = false;
		this.bExploded = false;
		this.bUse = true;
		this.bHelped = false;
		this.MyTrans = base.transform;
		this.MyTrans.position = SpawnPos;
		this.id = TargetGo.GetComponent<Projectile>().id;
		if (this.MyGame != null)
		{
			int level = this.MyGame.GetLevel();
			// Below level 10 high ids are tinted red, lighter with level: level 3 gives (1, 0.3,
			// 0.3).
			if (level < 10 && this.id >= 200)
			{
				this.MyTk2dSprite.color = new Color(1f, (float)level * 0.1f, (float)level * 0.1f);
			}
			else
			{
				this.MyTk2dSprite.color = Color.white;
			}
		}
		// Above level 80 gravity and launch vertical speed are both quadrupled: (5, 10) becomes
		// (5, 40).
		if (this.MyGame != null && this.MyGame.GetLevel() > 80)
		{
			this.MyRigidbody2D.gravityScale = 4f;
			NewVelocity.y *= 4f;
		}
		else
		{
			this.MyRigidbody2D.gravityScale = 1f;
		}
		// With a template animator its default clip plays; otherwise only the sprite frame is
		// copied.
		tk2dSpriteAnimator targetAnimator = TargetGo.GetComponent<tk2dSpriteAnimator>();
		if (targetAnimator != null)
		{
			this.MyTk2dSpriteAnimator.Stop();
			this.MyTk2dSpriteAnimator.playAutomatically = false;
			this.MyTk2dSprite.SetSprite(TargetGo.GetComponent<tk2dSprite>().spriteId);
			this.MyTk2dSpriteAnimator.Play(targetAnimator.DefaultClip);
		}
		else
		{
			this.MyTk2dSpriteAnimator.Stop();
			this.MyTk2dSpriteAnimator.playAutomatically = false;
			this.MyTk2dSprite.SetSprite(TargetGo.GetComponent<tk2dSprite>().spriteId);
		}
		base.gameObject.SetActive(true);
		this.MyRigidbody2D.velocity = NewVelocity;
		this.MyShade.Init();
	}

	/// <summary>
	/// Returns the origin until Init has cached the transform.
	/// </summary>
	public Vector3 GetPos()
	{
		Vector3 result;
		if (this.MyTrans != null)
		{
			result = this.MyTrans.position;
		}
		else
		{
			result = Vector3.zero;
		}
		return result;
	}

	/// <summary>
	/// Playable only while untouched, with x at least 0 and y at least -30, the floor where Update
	/// removes it.
	/// </summary>
	public bool CanSmash()
	{
		bool result;
		if (this.bSmash || this.bExploded)
		{
			result = false;
		}
		else if (this.MyTrans.position.x < 0f || this.MyTrans.position.y < -30f)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Also needs x at or left of DogXPos: with the dog at 40, x 35 passes and 45 fails.
	/// </summary>
	public bool CanEat(float DogXPos)
	{
		bool result;
		if (this.bSmash || this.bExploded)
		{
			result = false;
		}
		else
		{
			if (this.MyTrans.position.x < 0f || this.MyTrans.position.y < -30f)
			{
				result = false;
			}
			else if (this.MyTrans.position.x <= DogXPos)
			{
				result = true;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	public void Smash()
	{
		this.bSmash = true;
		float posX = this.MyTrans.position.x;
		float dogX = this.MyGame.DogPos.x;
		// Grade 3 covers 15 units past the dog, widened by ability 3 in thousandths (200 gives
		// 18), any point left of it, and a time scale of exactly 0.01.
		if (posX < dogX + 15f * (MiniDogManager.GetTotalMiniDogAbility(3, this.MyGame.MyGameData) * 0.001f + 1f) || Time.timeScale == 0.01f)
		{
			this.Judgement = 3;
		}
		else if (posX < dogX + 100f)
		{
			this.Judgement = 2;
		}
		else if (posX < dogX + 150f)
		{
			this.Judgement = 1;
		}
		else
		{
			this.Judgement = 0;
		}
	}

	/// <summary>
	/// Velocity (10, -5) becomes (-8, 4); gravity scale compounds on repeated hits, 1 to 4 to 16.
	/// </summary>
	public void HitWall()
	{
		Rigidbody2D rigidbody = base.GetComponent<Rigidbody2D>();
		Vector2 velocity = rigidbody.velocity;
		velocity.x = -velocity.x;
		velocity.y = -velocity.y;
		velocity *= 0.8f;
		rigidbody.velocity = velocity;
		rigidbody.gravityScale *= 4f;
	}

	private void Update()
	{
		if (this.MyGame == null)
		{
			return;
		}
		Vector3 position = this.MyTrans.position;
		this.MyTrans.position = position;
		// Below -30 or in any story phase other than 0 the item is handed back at once; during
		// game over it just stops acting.
		if (position.y < -30f)
		{
			this.MyGame.RemoveProj(base.gameObject);
			return;
		}
		if (this.MyGame != null && this.MyGame.StoryPhase != 0)
		{
			this.MyGame.RemoveProj(base.gameObject);
			return;
		}
		if (this.MyGame.GetCurrentGameState() == GameScript.GameState.GameState_GameOver)
		{
			return;
		}
		if (!this.bHelped && !this.bSmash && !this.bExploded && this.id >= 200 && position.x < this.MyGame.DogPos.x + 15f)
		{
			this.bHelped = true;
			this.MyGame.HelpingSlow();
		}
		if (this.bSmash && !this.bExploded)
		{
			// Only the first live enemy within 50 units across and 120 up or down is hit; the loop
			// then breaks.
			for (int i = 0; i < this.MyGame.EnemyDataList.Count; i++)
			{
				Enemy enemy = this.MyGame.EnemyDataList[i];
				if (enemy != null && enemy.HP > 0)
				{
					Vector3 enemyPos = this.MyGame.EnemyDataList[i].GetTrans().position;
					if (Mathf.Abs(enemyPos.x - position.x) < 50f && Mathf.Abs(enemyPos.y - position.y) < 120f)
					{
						this.bExploded = true;
						int power = MiniDogManager.GetDogPower(this.MyGame.MyGameData);
						if (this.id < 200)
						{
							this.MyGame.PlayEffect(8, position, default(Vector3), null, enemy.SizeY * 0.003f, 0);
							enemy.Heal((int)UnityEngine.Random.Range((float)power * 0.8f, (float)power * 1.01f), this.id, false);
						}
						else
						{
							this.MyGame.PlayEffect(1, position, default(Vector3), null, 1f, 0);
							if (this.Judgement == 3)
							{
								float bonus = MiniDogManager.GetTotalMiniDogAbility(4, this.MyGame.MyGameData) * 0.001f;
								// With power 100 and bonus 0 the range is -180 to -221; ability 4
								// of 100 shifts it to -190 to -231.
								enemy.Heal((int)UnityEngine.Random.Range((float)power * (-1.8f - bonus), (float)power * (-2.21f - bonus)), this.id, true);
							}
							else if (this.Judgement == 2)
							{
								enemy.Heal((int)UnityEngine.Random.Range((float)power * -1f, (float)power * -1.11f), this.id, false);
							}
							else if (this.Judgement == 1)
							{
								enemy.Heal((int)UnityEngine.Random.Range((float)power * -0.9f, (float)power * -1.11f), this.id, false);
							}
							else
							{
								enemy.Heal((int)UnityEngine.Random.Range((float)power * -0.8f, (float)power * -1.01f), this.id, false);
							}
						}
						if (base.GetComponent<Effect_Shade>() != null)
						{
							base.GetComponent<Effect_Shade>().Hide();
						}
						this.MyGame.RemoveProj(base.gameObject);
						break;
					}
				}
			}
		}
	}
}
