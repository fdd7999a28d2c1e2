/*
 * Drive-or-die gameplay tests. Each test starts a run through StartRun, then moves pooled traffic,
 * pickups and triggers into the player's path and steps frames to check damage, speed, traffic and
 * lane logic, boosting and pickups. Traffic comes from the "-CarPool" pool, and the InFront helper
 * puts an object exactly where the player will be after the next 1/30 s frame. Table-driven tests
 * deactivate each object after use, so the next case starts with a clear road.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficAndCrashTests : World
{
	static List<TrafficCar> Cars()
	{
		// Only active pool instances count as traffic on the road.
		return GameObject.Find("-CarPool").GetComponent<EditedObjectPool>().instances.Where(i => i.activeSelf).Select(i => i.GetComponent<TrafficCar>()).ToList();
	}

	// Puts go where the player will be after one frame at speed 60 and dt 1/30.
	static void InFront(PlayerCarControllerC p, GameObject go)
	{
		// Setting maxSpeed too keeps the controller from clamping the speed below 60.
		p.maxSpeed = p.currentSpeed = 60;
		go.transform.position = p.transform.position + new Vector3(0, -0.7f, 2);
	}

	[Fact]
	public void CrashAtLowHealthEndsTheRun()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		// A car from a lane with direction 1, placed 30 units ahead, drives toward the player and
		// crashes into it at 2 health.
		TrafficCar car = Cars().First(c => DriveOrDie.trafficController.Lanes[c.lane].direction == 1);
		car.transform.position = p.transform.position + new Vector3(0, -0.7f, 30);
		p.health = 2;
		FramesUntil(() => p.dead, 60);
		Assert.True(p.health < 0.01f);
		// Death drops the game to 0.2 speed, spawns an explosion, and fills the game-over score
		// text.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		Assert.Equal("0.00 mi", game.gameOverController.scoreText.Text);
		Assert.True(game.EscapeShouldGoBackNotPause);
	}

	[Fact]
	public void CarHitDamageRules()
	{
		PlayerCarControllerC p = StartRun().playerScript;
		List<TrafficCar> cars = Cars();
		// oncoming, layer, half damage, invincible, cars explode, damage factor (or flat damage when exploding)
		float[][] cases = {
			new float[] { 0, 12, 0, 0, 0, 1 }, new float[] { 1, 12, 0, 0, 0, 3 }, new float[] { 1, 0, 0, 0, 0, 1 },
			new float[] { 1, 12, 1, 0, 0, 1.5f }, new float[] { 0, 12, 0, 1, 0, 0 },
			new float[] { 0, 12, 0, 0, 1, 35 }, new float[] { 1, 12, 0, 0, 1, 70 } };
		for (int i = 0; i < cases.Length; i++)
		{
			float[] c = cases[i];
			p.isInOncomingLane = c[0] == 1;
			cars[i].gameObject.layer = (int)c[1];
			p.PowerUp_HalfDamage = c[2] == 1;
			p.PowerUp_Invincible = c[3] == 1;
			p.carsExplodeOnContact = c[4] == 1;
			p.health = 500;
			InFront(p, cars[i].gameObject);
			Host.Frame(1 / 30f);
			// Damage is factor/30 × (speed/3 + 25), using the speed after the hit. At 59 that is
			// (59/3 + 25)/30 ≈ 1.489 per unit of factor. Oncoming traffic on layer 12 triples it,
			// half damage halves it, and invincibility makes it zero. Exploding cars instead cost
			// a flat 35, or 70 when oncoming.
			Assert.Equal(c[4] == 1 ? c[5] : c[5] / 30 * (p.currentSpeed / 3 + 25), 500 - p.health, 3);
			// Every car hit slows the player from 60 to 59.
			Assert.Equal(59f, p.currentSpeed);
			Assert.Equal(c[4] == 1, cars[i].state == CarAction.dead);
			cars[i].gameObject.SetActive(false);
		}
	}

	[Fact]
	public void OilApplyDamageConesRampsAndClearAreas()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		Host.SetAcceleration(new Vector3(0.5f, 0, 0));
		p.maxSpeed = p.currentSpeed = 60;
		p.SlideOnOil();
		float x = p.transform.position.x;
		Host.Frame(0.1f);
		// At speed 60 and tilt 0.5, the oil moves the car sideways (0.65 + 0.5 × 0.82667 × 0.3) ×
		// 15 × 0.1 ≈ 1.161 units in the 0.1 s frame.
		Assert.Equal((0.65f + 0.5f * (0.6f + 68 / 300f) * 15 / 50) * 15 * 0.1f, p.transform.position.x - x, 4);
		Host.Run(1f, 0.1f);
		Assert.False(p.oilSliding);
		Assert.False(p.oilParticle.emit);
		p.ApplyDamage(10);
		// Health starts at 83, as the later addHealthPercent checks also show, so 10 damage leaves
		// 73.
		Assert.Equal(73f, p.health);
		EditedObjectPool cones = GameObject.Find("ConePool").GetComponent<EditedObjectPool>();
		// layer, cone penalty, health before, health after, speed after
		float[][] cases = {
			new float[] { 11, 0, 50, 50, 60 }, new float[] { 14, 0, 50, 50, 60 },
			new float[] { 2, 0, 50, 50, 59 }, new float[] { 2, 1, 50, 48.5f, 59 }, new float[] { 2, 1, 1, -0.5f, 140 } };
		foreach (float[] c in cases)
		{
			// Layer-2 cases use real cones from the pool; the others use plain trigger areas on
			// layers 11 and 14, which should not affect health or speed.
			GameObject thing = c[0] == 2 ? cones.Instantiate() : Scenes.Obj("Area");
			if (c[0] != 2)
				Scenes.Box(thing, new Vector3(2, 2, 2), false).gameObject.layer = (int)c[0];
			p.penaltyForHittingCones = c[1] == 1;
			p.health = c[2];
			InFront(p, thing);
			Host.Frame(1 / 30f);
			// A cone slows the player to 59 and, with the penalty on, costs 1.5 health. The last
			// case drops health from 1 to −0.5 and kills the player.
			Assert.Equal(c[3], p.health);
			Assert.Equal(c[4], p.currentSpeed);
			thing.SetActive(false);
		}
		// Two penalised cone hits give a penalty count of 2.
		Assert.Equal(2, p.GetPenalty());
		Assert.True(p.dead);
		Assert.NotEqual("", game.gameOverController.scoreText.Text);
	}

	[Fact]
	public void HonkBlowUpAndCliffTriggers()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		GameObject honk = Scenes.Obj("Honk");
		Scenes.Box(honk, new Vector3(2, 2, 2), true);
		honk.AddComponent<HonkOnEnter>();
		InFront(p, honk);
		Host.Frame(1 / 30f);
		AudioSource sound = Find<QF_GlobalSound>().GetComponent<AudioSource>();
		Assert.Equal("Effect_CarHonk", sound.clip.name);
		Assert.True(sound.isPlaying);
		TrafficCar car = Cars()[0];
		GameObject bomb = Scenes.Obj("Bomb");
		Scenes.Box(bomb, new Vector3(2, 2, 2), true);
		bomb.AddComponent<BlowUpOnEnter>().theCar = car;
		// The bomb reacts only to layer 8. It kills the traffic car and lifts it to about y=5.
		bomb.GetComponent<BlowUpOnEnter>().collideLayer = 8;
		InFront(p, bomb);
		Host.Frame(1 / 30f);
		Assert.Equal(CarAction.dead, car.state);
		Assert.Equal(5f, car.transform.position.y, 1);
		GameObject cliff = Scenes.Obj("Cliff");
		Scenes.Box(cliff, new Vector3(2, 2, 2), true);
		cliff.AddComponent<FallOffCliffOnEnter>();
		InFront(p, cliff);
		Host.Frame(1 / 30f);
		Assert.True(p.dead);
		// The game-over score text stays empty for at least 4.5 s after the cliff death, and is
		// filled by 5.5 s.
		Host.Run(4.5f);
		Assert.Equal("", game.gameOverController.scoreText.Text);
		Host.Run(1f);
		Assert.NotEqual("", game.gameOverController.scoreText.Text);
	}

	[Fact]
	public void TrafficDrivesInItsLanes()
	{
		StartRun();
		Lane[] lanes = DriveOrDie.trafficController.Lanes;
		Dictionary<TrafficCar, float> z = Cars().ToDictionary(c => c, c => c.transform.position.z);
		Host.Run(2f, 1 / 30f);
		Transform camera = Camera.main.transform;
		foreach (TrafficCar car in z.Keys)
		{
			Lane lane = lanes[car.lane];
			Assert.Equal(12, car.gameObject.layer);
			// Goal speeds are 33–43 in the lane's direction, negative for lanes whose direction is
			// not 0. Each car covers goalSpeed × 2 in two seconds.
			Assert.InRange(lane.direction == 0 ? lane.goalSpeed : -lane.goalSpeed, 33f, 43f);
			Assert.Equal(lane.goalSpeed, car.currentSpeed);
			Assert.Equal(lane.goalSpeed * 2, car.transform.position.z - z[car], 0);
			if (car.state == CarAction.cruising)
				Assert.Equal(lane.transform.position.x, car.transform.position.x);
			// Cars more than 140 units ahead of the camera use the low-detail model; exactly one
			// of the two models is shown at a time.
			Assert.Equal(car.transform.position.z - camera.position.z > 140, car.lowLOD.activeSelf);
			Assert.NotEqual(car.lowLOD.activeSelf, car.highLOD.activeSelf);
		}
		TrafficCar far = z.Keys.First(c => c.lowLOD.activeSelf);
		far.ChangeLanes(far.lane, far.transform.position.x);
		// A blown-up car switches to the high-detail model, moves to layer 1, takes an explosion
		// from the pool, and stays dead.
		far.BlowUp();
		Host.Frame(1 / 30f);
		Assert.Equal(CarAction.dead, far.state);
		Assert.Equal(1, far.gameObject.layer);
		Assert.True(far.highLOD.activeSelf);
		Assert.Contains(GameObject.Find("-ExplosionPool").GetComponent<EditedObjectPool>().instances, e => e.activeSelf);
		Host.Run(1f, 1 / 30f);
		Assert.Equal(CarAction.dead, far.state);
	}

	[Fact]
	public void TrafficLaneRules()
	{
		StartRun();
		TrafficController traffic = DriveOrDie.trafficController;
		Lane[] lanes = traffic.Lanes;
		for (int i = 0; i < lanes.Length; i++)
		{
			foreach (Lane lane in lanes)
				lane.spawnWeight = lane == lanes[i] ? 1 : 0;
			traffic.SpawnCarAtZ(400 + i);
			TrafficCar car = Cars().First(c => c.transform.position.z == 400 + i);
			Assert.Equal(i, car.lane);
			Assert.Equal(new Vector3(lanes[i].transform.position.x, 0, 400 + i), car.transform.position);
			Assert.Equal(lanes[i].goalSpeed, car.currentSpeed);
			Assert.True(car.lowLOD.activeSelf);
			for (int k = 0; k < 10; k++)
			{
				traffic.ChangeToRandomLane(car);
				Assert.Equal(lanes[i].direction, lanes[car.lane].direction);
			}
			// Random lane changes keep the direction, and with lanes paired 0/1 and 2/3 the car
			// always ends in the partner lane i ^ 1.
			Assert.Equal(i ^ 1, car.lane);
		}
		foreach (Lane lane in lanes)
			lane.spawnWeight = lane.direction;
		foreach (int i in new[] { 2, 3 })
		{
			GameObject blocker = Scenes.Obj("Blocker", null, 0, 0, 5000);
			blocker.AddComponent<LaneBlocker>().LaneInteger = i;
		}
		Host.Run(3f, 1 / 30f);
		foreach (TrafficCar car in Cars())
			Assert.True(car.lane >= 2 ? Mathf.Abs(car.currentSpeed) < 1 : Mathf.Abs(car.currentSpeed) > 30);
	}

	[Fact]
	public void CarHandlerPoolsCarsAndRecyclesThemByDistance()
	{
		Scenes.Obj("Player");
		CarHandlerScript h = Scenes.Obj<CarHandlerScript>("Cars");
		h.laneCount = 2;
		h.carArray = new VariantPickerScript[3];
		h.carArrayTransform = new Transform[3];
		h.carArraySpeed = new float[3];
		for (int i = 0; i < 3; i++)
		{
			VariantPickerScript v = Scenes.Obj<VariantPickerScript>("Car" + i);
			v.gameObject.AddComponent<Rigidbody>().useGravity = false;
			v.variants = new[] { Scenes.Obj("A", v.transform), Scenes.Obj("B", v.transform) };
			v.gameObject.SetActive(false);
			h.carArray[i] = v;
			h.carArrayTransform[i] = v.transform;
		}
		Host.Frame();
		Assert.All(h.laneSpeed, s => Assert.InRange(s, 31.5f, 68.6f));
		// Spawns fill free slots in order, each slot taking its lane's speed and layer 12 and
		// showing one variant; the third slot stays unused.
		h.spawnCar(new Vector3(0, 0, 10), 0);
		h.spawnCar(new Vector3(0, 0, 20), 1);
		Assert.Equal(new[] { h.laneSpeed[0], h.laneSpeed[1], 0 }, h.carArraySpeed);
		Assert.Equal(new Vector3(0, 0, 20), h.carArrayTransform[1].position);
		Assert.Equal(12, h.carArrayTransform[1].gameObject.layer);
		Assert.Single(h.carArray[1].variants, v => v.activeSelf);
		Assert.False(h.carArray[2].gameObject.activeSelf);
		// Disabling slot 0 frees it for the z=30 spawn. The z=50 spawn finds every slot full and
		// is dropped.
		h.carArray[0].disable();
		h.spawnCar(new Vector3(0, 0, 30), 5);
		h.spawnCar(new Vector3(0, 0, 40), 1);
		h.spawnCar(new Vector3(0, 0, 50), 1);
		Assert.Equal(new float[] { 30, 20, 40 }, h.carArrayTransform.Select(t => t.position.z));
		Assert.Equal(new[] { h.laneSpeed[0], h.laneSpeed[1], h.laneSpeed[1] }, h.carArraySpeed);
		h.carArrayTransform[1].position = new Vector3(0, 0, 251);
		h.carArrayTransform[2].position = new Vector3(0, 0, -51);
		// Cars beyond 250 ahead or 50 behind are recycled and get index -1. The remaining car
		// advances laneSpeed × 0.1 and sits at y 3.855.
		Host.Frame(0.1f);
		Assert.Equal(new Vector3(0, 3.855f, 30 + h.laneSpeed[0] * 0.1f), h.carArrayTransform[0].position);
		Assert.Equal(new[] { true, false, false }, h.carArray.Select(v => v.gameObject.activeSelf));
		Assert.Equal(-1, h.carArray[2].index);
	}

	[Fact]
	public void BoostChargesInOncomingLaneAndSmashesCarsForGold()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		BoostController boost = Find<BoostController>();
		p.health = 1e6f;
		p.transform.position = new Vector3(-4, 0.7f, 0);
		// About three seconds at x=-4 charge one boost, shown by the bar and the first flier.
		Host.Run(3.1f, 1 / 30f);
		Assert.Equal(1, p.BoostCount);
		Assert.True(boost.boostChargeProgressBar.animation.IsPlaying("ShowBoostBar"));
		Assert.True(boost.boostFliers[0].animation.IsPlaying("BoostFly1"));
		p.transform.position = new Vector3(2, 0.7f, p.transform.position.z);
		Host.Frame(1 / 30f);
		// Moving to x=2 hides the charge bar.
		Assert.True(boost.boostChargeProgressBar.animation.IsPlaying("HideBoostBar"));
		Host.PressKey("space");
		Host.Frame(1 / 30f);
		Assert.True(p.isBoosting);
		Assert.Equal(0, p.BoostCount);
		Assert.True(boost.boostFliers[0].animation.IsPlaying("BoostDismiss"));
		List<TrafficCar> cars = Cars();
		for (int i = 0; i < 2; i++)
		{
			InFront(p, cars[i].gameObject);
			p.maxSpeed = 1e4f;
			Host.Frame(1 / 30f);
			Assert.Equal(CarAction.dead, cars[i].state);
		}
		// While boosting the player smashes cars without taking damage, and the second smash shows
		// "+20".
		Assert.Equal(1e6f, p.health);
		Assert.Equal(2, p.CarsDestroyed);
		Assert.Equal(200 + 10 + 20, game.bonusGold);
		Assert.Contains(p.BonusPopupPool.instances, b => b.activeSelf && b.GetComponent<BonusPopupController>().textObject.Text == "+20");
		p.ApplyDamage(100);
		Assert.Equal(1e6f, p.health);
		p.maxSpeed = 60;
		Host.Run(8f, 1 / 30f);
		// Boosting holds speed at about 1.4–1.5 × maxSpeed. The boost ends within ten seconds, and
		// damage then applies again.
		Assert.InRange(p.currentSpeed, p.maxSpeed * 1.4f, p.maxSpeed * 1.5f + 1);
		Host.Run(2f, 1 / 30f);
		Assert.False(p.isBoosting);
		Assert.False(p.boostTrail.enabled);
		p.ApplyDamage(100);
		Assert.Equal(1e6f - 100, p.health);
	}

	[Fact]
	public void BoostChargeAndUseRules()
	{
		PlayerCarControllerC p = StartRun().playerScript;
		p.health = 1e6f;
		// Two-second stints that alternate between x=-4 and x=2 never charge a boost; only 3.2 s
		// without a break at x=-4 do.
		foreach (float x in new[] { -4f, 2f, -4f })
		{
			p.transform.position = new Vector3(x, 0.7f, p.transform.position.z);
			Host.Run(2f, 1 / 30f);
		}
		Assert.Equal(0, p.BoostCount);
		Host.Run(1.2f, 1 / 30f);
		Assert.Equal(1, p.BoostCount);
		// At maxBoost 1 a second charge is not added.
		p.maxBoost = 1;
		Host.Run(3.2f, 1 / 30f);
		Assert.Equal(1, p.BoostCount);
		p.canBoost = false;
		Host.PressKey("space");
		Host.Frame();
		Assert.False(p.isBoosting);
		p.canBoost = true;
		p.BoostCount = 2;
		Host.PressKey("space");
		Host.Frame();
		// With two boosts, a second space press while already boosting uses no more, so one
		// remains. No charge builds up during a boost, even with maxBoost raised.
		Host.PressKey("space");
		Host.Frame();
		Assert.True(p.isBoosting);
		Assert.Equal(1, p.BoostCount);
		p.maxBoost = 5;
		Host.Run(3.2f, 1 / 30f);
		Assert.Equal(1, p.BoostCount);
	}

	[Fact]
	public void PickUpCoinsAndFuel()
	{
		DODGameController game = StartRun();
		PlayerCarControllerC p = game.playerScript;
		GameObject coin = GameObject.Find("CoinPool").GetComponent<EditedObjectPool>().Instantiate();
		InFront(p, coin);
		Host.Frame(1 / 30f);
		// A coin gives 5 gold, a "+5" popup and the coin sound; the popup is gone by 2.1 s.
		Assert.Equal(5, game.goldPickedUp);
		Assert.False(coin.activeSelf);
		Assert.Contains(p.BonusPopupPool.instances, b => b.activeSelf && b.GetComponent<BonusPopupController>().textObject.Text == "+5");
		Assert.Equal("Bonus_Coin", Find<QF_GlobalSound>().GetComponent<AudioSource>().clip.name);
		Host.Run(2.1f, 1 / 30f);
		Assert.DoesNotContain(p.BonusPopupPool.instances, b => b.activeSelf);
		// Each pair is starting fuel and expected fuel. From 5 the station adds 50, less one
		// frame's use (1/30); from 30 the result is expected to be 58.
		foreach (float[] c in new[] { new[] { 5f, 55 - 1 / 30f }, new[] { 30f, 58 } })
		{
			Host.Frame(1 / 30f);
			p.currentFuel = c[0];
			game.gasStationObject.SetActive(true);
			InFront(p, game.gasStationObject);
			Host.Frame(1 / 30f);
			Assert.Equal(c[1], p.currentFuel, 4);
			Assert.False(game.gasStationObject.activeSelf);
		}
		GameObject score = Scenes.Obj("Score");
		Scenes.Box(score, new Vector3(2, 2, 2), true);
		score.AddComponent<BonusPickUp>().bonusType = BonusPickUp.BonusType.Score;
		InFront(p, score);
		Host.Frame(1 / 30f);
		Assert.False(score.activeSelf);
		// A score pickup disappears but does not change the gold picked up.
		Assert.Equal(5, game.goldPickedUp);
		p.health = 50;
		p.addHealthPercent(0.25f);
		// 25% of the 83 maximum is added: 50 + 20.75 = 70.75. The second call would reach 91.5 and
		// is capped at 83.
		Assert.Equal(50 + 0.25f * 83, p.health);
		p.addHealthPercent(0.25f);
		Assert.Equal(83f, p.health);
		p.addBoost(2);
		Assert.Equal(2, p.BoostCount);
		// Boosts add up and are capped at 5: 2 + 4 = 6 becomes 5.
		p.addBoost(4);
		Assert.Equal(5, p.BoostCount);
	}
}
