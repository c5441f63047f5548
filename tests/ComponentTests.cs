/*
 * Drives single game components frame by frame. Helpers build inactive template objects, an
 * EffectManager with nine effect templates, a GameScript field with the dog at x 100, and
 * projectiles set up from a template kind. Tests then advance time with Engine.Frame or
 * Game.Seconds and read back positions, active flags, timeScale and enemy HP. The last tests cover
 * the object pool and the Android audio listeners on their own.
 */
using System.Collections.Generic;
using PelviNia.AndroidNativeAudio;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	/// <summary>
	/// Components are added while the object is active, so their Awake runs. The object is then
	/// deactivated so it serves as an inactive template.
	/// </summary>
	static GameObject Template(string Name, params System.Type[] Components)
	{
		GameObject Go = new GameObject(Name);
		foreach (System.Type Each in Components) Go.AddComponent(Each);
		Go.SetActive(false);
		return Go;
	}

	// Effect 0 is the pooled base, 1 a hit that scales and rises, 2 a coin; the rest plain.
	static EffectManager Effects(GameObject Host)
	{
		PrefabData Prefabs = new GameObject("PrefabData").AddComponent<PrefabData>();
		for (int i = 0; i < 9; i++)
		{
			GameObject Effect = Template("Effect" + i, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Effect));
			// Each clip lasts 0.5 s and doesn't loop, so an effect's animator reports completion
			// 0.5 s after it starts playing.
			Effect.GetComponent<tk2dSpriteAnimator>().DefaultClip = new tk2dSpriteAnimationClip { length = 0.5f };
			Prefabs.EffectList.Add(Effect);
		}
		GameObject Hit = Prefabs.EffectList[1];
		Hit.GetComponent<tk2dSprite>().color = new Color(1, 0, 0);
		Tk2dTweenScale Grow = Hit.AddComponent<Tk2dTweenScale>();
		Grow.to = new Vector3(3, 3, 1);
		Grow.duration = 0.5f;
		TweenPosition Rise = Hit.AddComponent<TweenPosition>();
		Rise.to = new Vector3(0, 50, 0);
		Rise.duration = 0.2f;
		Prefabs.EffectList[2].AddComponent<Rigidbody2D>();
		Prefabs.EffectList[2].AddComponent<Effect_Coin>();
		// A looping clip never reports completion, so the coin is never ended by its clip.
		Prefabs.EffectList[2].GetComponent<tk2dSpriteAnimator>().DefaultClip.loop = true;
		EffectManager Manager = Host.AddComponent<EffectManager>();
		Manager.MyPrefabData = Prefabs;
		return Manager;
	}

	static GameScript Scene(int Level)
	{
		GameScript Field = new GameObject("Game").AddComponent<GameScript>();
		Effects(Field.gameObject);
		Field.MyGameData = Game.Data();
		Field.Level = Level;
		// The smash and eat distances in the tests below are measured from this x of 100.
		Field.DogPos = new Vector3(100, 0, 0);
		// One frame is run so the new components have started before the test uses them.
		Engine.Frame();
		return Field;
	}

	static Projectile Food(GameScript Field, int Id, Vector3 Pos, Vector2 Velocity = default(Vector2))
	{
		GameObject Kind = Template("Kind", typeof(Projectile), typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
		// The kind carries the id and sprite that Init copies onto the food.
		Kind.GetComponent<Projectile>().id = Id;
		Kind.GetComponent<tk2dSprite>().spriteId = 7;
		Projectile Food = Template("Food", typeof(Projectile), typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(Rigidbody2D), typeof(Effect_Shade)).GetComponent<Projectile>();
		Food.GetComponent<Effect_Shade>().ShadeEffect = Template("Shade", typeof(tk2dSprite));
		Food.Init(Field, Pos, Velocity, Kind);
		return Food;
	}

	[Fact]
	public void EffectManagerPlaysPooledEffectsThatReturnWhenTheirClipEnds()
	{
		Game.Start();
		EffectManager Manager = Effects(new GameObject("Effects"));
		Manager.Init();
		// Index 9 is one past the nine templates and -1 is below them, so both give null.
		Assert.Null(Manager.PlayEffect(9, Vector3.zero, Vector3.zero, null));
		Assert.Null(Manager.PlayEffect(-1, Vector3.zero, Vector3.zero, null));

		GameObject Hit = Manager.PlayEffect(1, new Vector3(100, 200, 0), Vector3.zero, null, 2f, 90);
		Assert.True(Hit.activeInHierarchy);
		Assert.Equal(new Color(1, 0, 0), Hit.GetComponent<tk2dSprite>().color);
		// The scale argument 2 gives a localScale of (2, 2, 1). The angle 90 gives a rotation
		// whose z is sin 45° ≈ 0.7071.
		Assert.Equal(new Vector3(2, 2, 1), Hit.transform.localScale);
		Assert.Equal(0.7071f, Hit.transform.rotation.z, 3);
		Game.Seconds(0.25f);
		Assert.Equal(2f, Hit.GetComponent<tk2dSprite>().scale.x, 1);
		// The (0, 50, 0) position tween over 0.2 s has finished by 0.25 s, lifting y from 200 to
		// 250.
		Assert.Equal(new Vector3(100, 250, 0), Hit.transform.localPosition);

		Game.Seconds(0.3f);
		// At 0.55 s the 0.5 s clip is over, so the effect is inactive and the next request gets
		// the same object back.
		Assert.False(Hit.activeInHierarchy);
		Assert.Same(Hit, Manager.PlayEffect(1, Vector3.zero, Vector3.zero, null, 1f, 90));
		Assert.Equal(0.7071f, Hit.transform.rotation.z, 3);

		// Stopped while it grows, then reused for a plain effect: the scale stays.
		GameObject Grown = Manager.PlayEffect(1, Vector3.zero, Vector3.zero, null);
		Game.Seconds(0.1f);
		Grown.GetComponent<Effect>().StopEffect();
		// Effects of different indexes share the pool, so the stopped hit object is handed out
		// again for effect 3.
		Assert.Same(Grown, Manager.PlayEffect(3, Vector3.zero, Vector3.zero, null));
		Game.Seconds(0.25f);
		Assert.Equal(1f, Grown.GetComponent<tk2dSprite>().scale.x, 3);
	}

	[Fact]
	public void CoinIsThrownUpThenFliesToItsDestinationAndPaysOnce()
	{
		Game.Start();
		Physics2D.gravity = new Vector2(0, -300);
		EffectManager Manager = Effects(new GameObject("Effects"));
		Manager.Init();
		List<int> Paid = new List<int>();
		// The callback receives the value 25 once the coin arrives.
		GameObject Coin = Manager.PlayEffect(2, new Vector3(500, 0, 0), Vector3.zero, Paid.Add, 1f, 25);
		Game.Seconds(0.3f);
		// With gravity -300 the coin is first thrown upward, above y 100 within 0.3 s, and nothing
		// is paid yet.
		Assert.True(Coin.transform.position.y > 100);
		Assert.Empty(Paid);
		Game.Seconds(3f);
		// After 3 s more it has paid exactly once and is inactive.
		Assert.Equal(new[] { 25 }, Paid);
		Assert.False(Coin.activeInHierarchy);
	}

	[Fact]
	public void ShadeIsSizedFromTheSpriteAndFollowsAtFixedY()
	{
		Game.Start();
		GameObject Food = new GameObject("Food");
		Food.AddComponent<tk2dSprite>().scale = new Vector3(50, 50, 1);
		Effect_Shade Shade = Food.AddComponent<Effect_Shade>();
		Shade.ShadeEffect = Template("Shade", typeof(tk2dSprite));
		Shade.FixedY = -20;
		Shade.Init();
		// A sprite scale of 50 gives the shade a y scale of 20.
		Assert.Equal(20f, Shade.ShadeSprite.scale.y, 3);
		Food.transform.position = new Vector3(30, 100, 5);
		Engine.Frame();
		// After a frame the shade takes the food's x and z, but its y stays at FixedY.
		Assert.Equal(new Vector3(30, -20, 5), Shade.ShadeEffect.transform.position);
		Shade.Hide();
		Assert.False(Shade.ShadeEffect.activeInHierarchy);
	}

	[Fact]
	public void ProjectileTakesTheTemplateAndTheLevelsLook()
	{
		Game.Start();
		Projectile Bad = Food(Scene(5), 201, new Vector3(300, 0, 0));
		Assert.Equal(201, Bad.id);
		Assert.Equal(7, Bad.GetComponent<tk2dSprite>().spriteId);
		// Level 5 tints this food (1, 0.5, 0.5) and keeps gravity scale 1. Level 81 leaves it
		// white, sets gravity scale 4, and reads the given y velocity of 20 back as 80.
		Assert.Equal(new Color(1, 0.5f, 0.5f), Bad.GetComponent<tk2dSprite>().color);
		Assert.Equal(1f, Bad.MyRigidbody2D.gravityScale);

		Projectile Heavy = Food(Scene(81), 201, new Vector3(300, 0, 0), new Vector2(-10, 20));
		Assert.Equal(Color.white, Heavy.GetComponent<tk2dSprite>().color);
		Assert.Equal(4f, Heavy.MyRigidbody2D.gravityScale);
		Assert.Equal(80f, Heavy.MyRigidbody2D.velocity.y);
	}

	[Fact]
	public void ProjectileCanBeSmashedOrEatenByPosition()
	{
		Game.Start();
		GameScript Field = Scene(1);
		Projectile Near = Food(Field, 100, new Vector3(50, 0, 0));
		// Food at x 50, with the dog at x 100, can be smashed, and it passes CanEat(100) but fails
		// CanEat(40). At x -1 it can't be smashed, and at y -31 it can't be eaten. Once smashed it
		// can do neither.
		Assert.True(Near.CanSmash());
		Assert.True(Near.CanEat(100));
		Assert.False(Near.CanEat(40));
		Assert.False(Food(Field, 100, new Vector3(-1, 0, 0)).CanSmash());
		Assert.False(Food(Field, 100, new Vector3(50, -31, 0)).CanEat(100));
		Near.Smash();
		Assert.False(Near.CanSmash());
		Assert.False(Near.CanEat(100));
	}

	[Fact]
	public void SmashJudgesByTheDistanceToTheDog()
	{
		Game.Start();
		GameScript Field = Scene(1);
		List<int> Judged = new List<int>();
		// The distances from the dog are 14, 16, 99, 149 and 151, judged 3, 2, 2, 1 and 0. So the
		// grade changes between 14 and 16, between 99 and 149, and between 149 and 151.
		foreach (float X in new[] { 114f, 116f, 199f, 249f, 251f })
		{
			Projectile Each = Food(Field, 201, new Vector3(X, 0, 0));
			Each.Smash();
			Judged.Add(Each.Judgement);
		}
		Assert.Equal(new[] { 3, 2, 2, 1, 0 }, Judged);

		// With the flag "MiniDog4" set, 15.5 away still gets 3. With timeScale at 0.01, even 151
		// away gets 3.
		SecurityPlayerPrefs.SetInt("MiniDog4", 1);
		Projectile Helped = Food(Field, 201, new Vector3(115.5f, 0, 0));
		Helped.Smash();
		Assert.Equal(3, Helped.Judgement);
		Time.timeScale = 0.01f;
		Projectile Slowed = Food(Field, 201, new Vector3(251, 0, 0));
		Slowed.Smash();
		Assert.Equal(3, Slowed.Judgement);
	}

	[Fact]
	public void SmashedFoodReachingAnEnemyDamagesOrHealsItAndLeaves()
	{
		Game.Start();
		GameScript Field = Scene(20);
		Enemy Mob = new GameObject("Mob").AddComponent<Enemy>();
		Mob.HP = 1000;
		Mob.SizeY = 100;
		Mob.transform.position = new Vector3(300, 0, 0);
		Field.EnemyDataList.Add(Mob);
		// Food placed at the enemy's position hits it on the next frame. Bad food 201 takes 8 to
		// 11 HP off 1000 and is deactivated. Good food 100 heals, possibly past 1000. At HP 5, bad
		// food brings HP to 0, not below.
		Projectile Bad = Food(Field, 201, new Vector3(300, 0, 0));
		Bad.Smash();
		Engine.Frame();
		Assert.InRange(Mob.HP, 989, 992);
		Assert.False(Bad.gameObject.activeInHierarchy);

		Projectile Good = Food(Field, 100, new Vector3(300, 0, 0));
		Good.Smash();
		Engine.Frame();
		Assert.InRange(Mob.HP, 997, 1002);

		Mob.HP = 5;
		Projectile Last = Food(Field, 201, new Vector3(300, 0, 0));
		Last.Smash();
		Engine.Frame();
		Assert.Equal(0, Mob.HP);
	}

	[Fact]
	public void BadFoodPassingTheDogSlowsTimeOnce()
	{
		Game.Start();
		GameScript Field = Scene(20);
		// Good food near the dog leaves timeScale at 1. Bad food drops it to 0.01, and after the
		// test resets it the same food doesn't slow time again.
		Food(Field, 100, new Vector3(110, 0, 0));
		Engine.Frame();
		Assert.Equal(1f, Time.timeScale);
		Food(Field, 201, new Vector3(110, 0, 0));
		Engine.Frame();
		Assert.Equal(0.01f, Time.timeScale);
		Time.timeScale = 1f;
		Engine.Frame();
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HitWallBouncesTheProjectileBack()
	{
		Game.Start();
		Projectile Bounced = Food(Scene(1), 100, new Vector3(300, 0, 0), new Vector2(100, -50));
		Bounced.HitWall();
		// HitWall reverses the velocity and keeps 0.8 of it, so (100, -50) becomes (-80, 40). The
		// gravity scale becomes 4.
		Assert.Equal(-80f, Bounced.MyRigidbody2D.velocity.x, 3);
		Assert.Equal(40f, Bounced.MyRigidbody2D.velocity.y, 3);
		Assert.Equal(4f, Bounced.MyRigidbody2D.gravityScale);
	}

	static DamageText Damage(GameScript Field, int Type)
	{
		DamageText Text = new GameObject("Damage").AddComponent<DamageText>();
		Text.gameObject.AddComponent<UILabel>();
		Text.CriticalIcon = new GameObject("Critical");
		Text.FontList = new List<NGUIFont> { new NGUIFont(), new NGUIFont() };
		// The text is set up with value 123 at (10, 20) and depth 5; the test treats type 1 as
		// critical.
		Text.Init(Field, Type, 123, new Vector2(10, 20), 5);
		return Text;
	}

	[Fact]
	public void DamageTextShowsRisesAndIsRemovedAfterItsTime()
	{
		Game.Start();
		GameScript Field = Scene(1);
		DamageText Normal = Damage(Field, 0);
		UILabel Label = Normal.GetComponent<UILabel>();
		Assert.Equal("123", Label.text);
		Assert.Same(Normal.FontList[0], Label.bitmapFont);
		// For depth 5 a normal text gets label depth 15 and a critical one gets 25.
		Assert.Equal(15, Label.depth);
		Assert.False(Normal.CriticalIcon.activeInHierarchy);
		Normal.MoveUP();

		DamageText Critical = Damage(Field, 1);
		Assert.Equal(25, Critical.GetComponent<UILabel>().depth);
		Assert.Equal(5, Critical.GetDepth());
		Assert.True(Critical.CriticalIcon.activeInHierarchy);
		// A critical text starts at y 60. A normal one reaches 60 only after rising for 0.5 s, and
		// both are gone by 0.9 s.
		Assert.Equal(60f, Critical.transform.position.y);
		Critical.MoveUP();

		Game.Seconds(0.5f);
		Assert.Equal(60f, Normal.transform.position.y);
		Assert.Equal(60f, Critical.transform.position.y);
		Assert.True(Normal.gameObject.activeInHierarchy);
		Game.Seconds(0.4f);
		Assert.False(Normal.gameObject.activeInHierarchy);
		Assert.False(Critical.gameObject.activeInHierarchy);
	}

	[Fact]
	public void DamageTextLeavesAtOnceOutsideTheStory()
	{
		Game.Start();
		GameScript Field = Scene(1);
		// With StoryPhase 1 the text is removed on the very next frame.
		Field.StoryPhase = 1;
		DamageText Text = Damage(Field, 0);
		Engine.Frame();
		Assert.False(Text.gameObject.activeInHierarchy);
	}

	[Fact]
	public void CameraShakesAroundItsRestAndReturns()
	{
		Game.Start();
		GameObject Cam = new GameObject("Camera");
		Cam.AddComponent<Camera>();
		Cam.transform.localPosition = new Vector3(0, 0, -10);
		new GameObject("Shake").AddComponent<CamShake>().StartShake(0.5f);
		bool bMoved = false;
		for (int i = 0; i < 10; i++)
		{
			Engine.Frame();
			Vector3 At = Cam.transform.localPosition;
			Assert.Equal(-10f, At.z);
			// The camera's z stays at -10 and each offset stays within 20 of its rest position
			// (400 is 20 squared). After the 0.5 s shake it is back at rest.
			Assert.InRange(At.x * At.x + At.y * At.y, 0f, 400f);
			bMoved |= At.x != 0 || At.y != 0;
		}
		Assert.True(bMoved);
		Game.Seconds(0.5f);
		Assert.Equal(new Vector3(0, 0, -10), Cam.transform.localPosition);
	}

	[Fact]
	public void FpsCounterShowsTheFramesPerSecond()
	{
		Game.Start();
		GameObject Counter = new GameObject("Fps");
		Counter.AddComponent<UILabel>();
		Counter.AddComponent<FPSCounter>();
		// After 1.1 s of frames, the counter has written a full second's count into the UILabel on
		// its object.
		Game.Seconds(1.1f);
		Assert.Equal("60 fps", Counter.GetComponent<UILabel>().text);
	}

	[Fact]
	public void PoolPopsWhatItMadeAndMakesANewBatchWhenEmpty()
	{
		int Made = 0;
		GameObjectPool<object> Pool = new GameObjectPool<object>(2, () => { Made++; return new object(); });
		object First = Pool.pop();
		Pool.pop();
		// With batch size 2, two pops make two objects. The third pop finds the pool empty and
		// makes two more, leaving one. Pushing First and popping then returns First, so the last
		// object pushed comes out first.
		Assert.Equal(2, Made);
		Pool.pop();
		Assert.Equal(4, Made);
		Pool.push(First);
		Assert.Same(First, Pool.pop());
	}

	[Fact]
	public void NativeAudioListenersHandOnTheIdsFromTheJavaSide()
	{
		AndroidJavaObject First = new AndroidJavaObject("android.media.MediaPlayer");
		AndroidJavaObject Second = new AndroidJavaObject("android.media.MediaPlayer");
		List<int> Ids = new List<int>();
		new OnPreparedListener(Ids.Add).Invoke("onPrepared", new object[] { Second });
		new OnCompletionListener(Ids.Add).Invoke("onCompletion", new object[] { First });
		new OnLoadCompleteListener(Ids.Add).Invoke("onLoadComplete", new object[] { null, 7, 0 });
		// The two players' ids differ by 1 in the order they were created. The load-complete
		// listener passes on its second argument, 7.
		Assert.Equal(Ids[1] + 1, Ids[0]);
		Assert.Equal(7, Ids[2]);
	}
}
