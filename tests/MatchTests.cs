/*
 * Plays started matches between alice's local client and bob, a second client whose side is driven
 * through PhotonStandIn RPCs and serialized streams. The tests check movement, attacks and damage,
 * skill points, the heal potion, the shop, warp portals, kills and respawn, mobs and their buffs,
 * fog and the move marker. Most tests begin with StartMatch, which goes through Match.Start for
 * log-in, room and countdown. Those that need the room before the start call Match.EnterRoom and
 * press start themselves. The helpers decode DataConverter-encoded fields: HP in status[0], points
 * in GameInfo[0], with U separating the values in encoded payloads.
 */
using System.Linq;
using UnityEngine;

public class MatchTests
{
	/// <summary>
	/// U separates the encoded values inside the Sendi0 and Sendi1 payload strings.
	/// </summary>
	static string U { get { return DataConverter.GetInst().unit[0]; } }

	// A started match: alice (champion 0) in her own room with bob (champion 1 unless told) one unit in front of her.
	static PlayerController StartMatch(Game game, out PlayerController enemy, out PhotonPlayer bob, int bobsChampion = 1)
	{
		// alice always plays champion 0 here; only bob's champion varies.
		return Match.Start(game, 0, bobsChampion, out enemy, out bob);
	}

	// bob's client streams his character's state, position and yaw (p_sync): one unit beside alice's character.
	static void BobBeside(PlayerController me, PlayerController enemy)
	{
		Match.MoveTo(enemy, me.transform.position + new Vector3(1, 0, 0));
	}

	/// <summary>
	/// Current HP is stored encoded in status[0].value[0] and decoded to a float, as in Match.Hp.
	/// </summary>
	static float Hp(PlayerController p)
	{
		return DataConverter.GetInst().d_float(p.status[0].value[0]);
	}

	/// <summary>
	/// The floating damage numbers are the texts in the list of the HP bar's follow target, in list
	/// order.
	/// </summary>
	static string[] Floating(PlayerController p)
	{
		return p.bar_hp.GetComponent<UIFollowTarget>().text.list.Select(e => e.text).ToArray();
	}

	static key Keys { get { return Game.Get<key>(); } }

	static it Shop { get { return Game.Get<it>(); } }
	/// <summary>
	/// Points are stored encoded in GameInfo[0].
	/// </summary>
	static float Points(PlayerController p) { return DataConverter.GetInst().d_float(p.GameInfo[0]); }

	// Walks the character from two units left of that spot into it (1 s right, 2.4 units).
	static void WalkInto(PlayerController me, Vector3 spot)
	{
		// One engine step runs at the new start before the key is held. One second at 2.4 units a
		// second ends 0.4 units past the spot, so the walk crosses whatever trigger sits there.
		me.transform.position = spot - new Vector3(2, 0, 0);
		Engine.Step();
		Program.Do("key RightArrow 1");
	}

	static kl Feed { get { return Game.Get<kl>(); } }

	/// <summary>
	/// Mobs are looked up by scene object name: mob0, mob1 and so on.
	/// </summary>
	static MobController Mob(int i) { return GameObject.Find("mob" + i).GetComponent<MobController>(); }
	static float MobHp(MobController m) { return DataConverter.GetInst().d_float(m.status[0].value[0]); }

	// alice walks up to the mob (one unit to its right) and hits it.
	static void HitMob(Game game, PlayerController me, MobController mob)
	{
		// One unit to the mob's right is within reach of the basic attack pressed next.
		me.transform.position = mob.transform.position + new Vector3(1, 0, 0);
		game.Do("key A");
	}

	[Fact]
	public void ArrowKeysWalkTheCharacterAndJumpLiftsIt()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		Vector3 start = me.transform.position;
		Program.Do("key RightArrow 1");
		Assert.InRange(me.transform.position.x - start.x, 2f, 2.6f);   // 2.4 units a second (speed 240 / 100)
		Assert.Equal(start.z, me.transform.position.z, 2);
		game.Do("wait 0.5");
		// The jump is sent as a single inputValue press rather than a held key.
		game.Do("key.inputValue J");
		Assert.True(me.transform.position.y > 0.5f);
	}

	[Fact]
	public void AStunnedCharacterDoesNotWalk()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out PhotonPlayer bob);
		// bob's client sends crowd control type 5 with value "2". The label shows the stun, and
		// the one-second walk key moves nothing.
		PhotonStandIn.RpcFrom(bob, me.view, "Sendcc", me.view.viewID, 5, "2");
		Assert.Equal("기절", Game.Get<msg_mg>().detailLabel.text);
		Vector3 start = me.transform.position;
		game.Do("key UpArrow 1");
		Assert.Equal(start, me.transform.position);
		game.Do("wait 1");
		// The held walk and the wait put this 2 s after the stun, and the walk now moves over 0.5
		// units.
		game.Do("key UpArrow 0.5");
		Assert.True(me.transform.position.z > start.z + 0.5f);
	}

	[Fact]
	public void BasicAttackHitsTheEnemyNearbyAndShowsTheDamage()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out _);
		BobBeside(me, enemy);
		game.Do("key A");
		Assert.Equal(550, Hp(enemy));   // attack 50, no armour
		Assert.Equal(new[] { "50" }, Floating(enemy));
		// The bar shows HP as a fraction of max: 550 / 600 ≈ 0.917.
		Assert.Equal(550f / 600f, enemy.bar_hp.value, 3);
	}

	[Fact]
	public void TheAttackWaitsForItsCooldownAndArmourAndCritsChangeTheDamage()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out PhotonPlayer bob);
		BobBeside(me, enemy);
		game.Do("key.inputValue A", "key.inputValue A");   // the second press is inside the 1.25 s cooldown (attack speed 0.8)
		Assert.Equal(550, Hp(enemy));
		game.Do("wait 0.5", "key.inputValue A");
		Assert.Equal(500, Hp(enemy));
		// bob's armour 100 halves the hit; alice's crit chance 100 doubles it back
		string stats = string.Join(DataConverter.GetInst().unit[1], Enumerable.Range(1, 7).Select(i => (i == 2 ? "100" : "0") + U + "0" + U + "0" + U + "0"));
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi1", stats);
		game.Do("wait 1", "key.inputValue A");
		// 50 against armour 100 deals 25: 500 → 475.
		Assert.Equal(475, Hp(enemy));
		// Setting crit chance in status[3] to 100 doubles the hit: 25 × 2 = 50, so 475 → 425.
		me.status[3].value[0] = DataConverter.GetInst().e("100");
		game.Do("wait 1", "key.inputValue A");
		Assert.Equal(425, Hp(enemy));
	}

	[Fact]
	public void AnEnemyUnderImmunityTakesNoDamage()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out PhotonPlayer bob, 5);
		BobBeside(me, enemy);
		PhotonStandIn.RpcFrom(bob, enemy.view, "SendSkill_1", PhotonNetwork.time + 0.75);   // champion 5's charge: immune for 0.75 s
		game.Do("key A");
		Assert.Equal(600, Hp(enemy));
		Assert.Empty(Floating(enemy));
		// After one more second the 0.75 s immunity is over and the hit lands: 600 → 550.
		game.Do("wait 1", "key A");
		Assert.Equal(550, Hp(enemy));
	}

	[Fact]
	public void LearningASkillSpendsTheLevelsPoint()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		// A new match starts with one skill point, and smObj shows that points are left.
		Assert.Equal("남은 스킬 포인트 : 1", Keys.smLabel.text);
		Assert.True(Keys.smObj.activeSelf);
		game.Do("key.btn_sp 0");
		Assert.Equal("Lv.1", Keys.spLabel[0].text);
		Assert.False(Keys.smObj.activeSelf);
		Assert.Equal(8, Keys.kTime[1]);   // skill 0's level-1 cooldown
		game.Do("key.btn_sp 1");
		// The only point is spent, so skill 1 stays at level 0.
		Assert.Equal("Lv.0", Keys.spLabel[1].text);
	}

	[Fact]
	public void SkillsCapAtFiveAndTheLastSkillOpensALevelAtLevelSix()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		me.SendxpFunc(DataConverter.GetInst().e("950"));   // in-match level 7 (XP from kills, mobs and time)
		Assert.Equal("LEVEL UP!", Game.Get<msg_mg>().detailLabel.text);
		game.Do("key.btn_sp 0");
		// Level 7 gives seven points, and one was spent on the line above, so six are left.
		Assert.Equal("남은 스킬 포인트 : 6", Keys.smLabel.text);
		// smSprite[3] is the learnable marker on skill 3, which opens at level 6.
		Assert.True(Keys.smSprite[3].gameObject.activeSelf);
		game.Do("key.btn_sp 0", "key.btn_sp 0", "key.btn_sp 0", "key.btn_sp 0");
		Assert.Equal("Lv.5", Keys.spLabel[0].text);
		// At level 5 skill 0's marker goes away, and a sixth press is refused.
		Assert.False(Keys.smSprite[0].gameObject.activeSelf);
		game.Do("key.btn_sp 0");
		Assert.Equal("더 배울 수 없습니다.", Game.Get<msg_mg>().detailLabel.text);
		game.Do("key.btn_sp 3");
		Assert.Equal("Lv.1", Keys.spLabel[3].text);
		// 7 points, minus 5 for skill 0 and 1 for skill 3, leave 1.
		Assert.Equal("남은 스킬 포인트 : 1", Keys.smLabel.text);
		Assert.False(Keys.smSprite[3].gameObject.activeSelf);   // the second level of skill 3 waits for level 11
	}

	[Fact]
	public void AHealPotionCostsPointsAndHealsOverTenSeconds()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out PhotonPlayer bob);
		PhotonStandIn.RpcFrom(bob, me.view, "Sendi0", "100" + U + "600" + U + "0" + U + "0");   // bob's hits left alice 100 HP
		float points = Points(me);
		game.Do("key.hBtn");
		Assert.InRange(Points(me), points - 250, points - 240);   // +10 P a second meanwhile
		Assert.Equal(150, Hp(me));
		// Healing 500 over ten seconds is 50 a second. Four more seconds put HP between 350 and
		// 400, depending on tick timing, and eight more fill it to 600.
		game.Do("wait 4");
		Assert.InRange(Hp(me), 350, 400);
		game.Do("wait 8");
		Assert.Equal(600, Hp(me));
		Assert.True(Keys.hBar.gameObject.activeSelf);   // the 30 s cooldown bar
	}

	[Fact]
	public void ThePotionNeedsAStartedMatchEnoughPointsAndItsCooldown()
	{
		using Game game = new Game();
		// EnterRoom stops before the start, so the potion is refused with the not-started message.
		PlayerController me = Match.EnterRoom(game, 0, 1, out _, out _);
		game.Do("key.hBtn");
		Assert.Equal("게임시작시 사용 가능", Game.Get<msg_mg>().detailLabel.text);
		game.Do("GameManager.sBtn_excute", "wait 6");
		Engine.RunUntil(() => GameManager.GetInst().roomState == roomState.Playing, 30);
		float points = Points(me);
		// Adds 100 − points, leaving exactly 100, below the 250 price.
		me.SendPointFunc(DataConverter.GetInst().e(100 - points));   // spent in the shop, 100 P left
		game.Do("key.hBtn");
		Assert.Equal("포인트가 부족합니다.", Game.Get<msg_mg>().detailLabel.text);
		// Adds 900, enough for one potion.
		me.SendPointFunc(DataConverter.GetInst().e("900"));
		game.Do("key.hBtn");
		points = Points(me);
		game.Do("key.hBtn");   // within the 30 s cooldown: nothing
		// Only the passive +10 P a second can raise points between the two reads, so the second
		// press spent nothing.
		Assert.InRange(Points(me), points, points + 10);
	}

	[Fact]
	public void WalkingIntoTheShopOpensItAndItemsAreBoughtAndSold()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		// The shop trigger sits at (0, 0, 30).
		WalkInto(me, new Vector3(0, 0, 30));
		Assert.True(Shop.obj[0].activeSelf);
		Assert.Equal("롱소드", Shop.list[0].label[0].text);
		Assert.Equal("350 [sub]P", Shop.list[0].label[1].text);
		game.Do("it_list.select");   // the first row (롱소드)
		Assert.Equal("공격력 +15", Shop.iiDetailLabel[0].text);
		float points = Points(me);
		// Item 1 is the long sword at 350 P; the range allows for the passive income.
		game.Do("it.btn_buy 1");
		Assert.Equal("구입 완료.", Game.Get<msg_mg>().detailLabel.text);
		Assert.InRange(Points(me), points - 350, points - 340);
		Assert.Equal("롱소드", Game.Get<iv>().store_list[0].label[0].text);
		Assert.Equal(65, DataConverter.GetInst().d_float(me.status[1].value[0]));   // attack 50 + 15
		game.Do("it.btn_sell 1");
		Assert.Equal("판매 완료.", Game.Get<msg_mg>().detailLabel.text);
		// Selling empties inventory slot 0 and takes the +15 attack back off.
		Assert.Equal(string.Empty, Game.Get<iv>().store_list[0].label[0].text);
		Assert.Equal(50, DataConverter.GetInst().d_float(me.status[1].value[0]));
		game.Do("key RightArrow 2");   // out of the trigger
		Assert.False(Shop.obj[0].activeSelf);
	}

	[Fact]
	public void TheShopSellsOnePairOfShoesAndNothingBeyondThePoints()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		// open_store opens the shop without walking in, and item 9 buys shoes. Item 72 is refused
		// with the duplicate-shoes banner.
		game.Do("it.open_store", "it.btn_buy 9");
		game.Do("it.btn_buy 72");
		Assert.Equal("신발 중복 구매 불가!", Game.Banner);
		// Adding minus the current points brings them to zero, so item 8 is refused.
		me.SendPointFunc(DataConverter.GetInst().e(-Points(me)));
		game.Do("it.btn_buy 8");
		Assert.Equal("포인트 부족.", Game.Get<msg_mg>().detailLabel.text);
		// Only the first shoes occupy the inventory.
		Assert.Equal("신발", Game.Get<iv>().store_list[0].label[0].text);
		Assert.Equal(string.Empty, Game.Get<iv>().store_list[1].label[0].text);
	}

	[Fact]
	public void AWarpPortalMovesTheCharacterToTheOtherPortal()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		// The portal at (−30, 0, 0) sends the character to the other portal near x = 30. The range
		// allows for the walk that goes on while the key is held.
		WalkInto(me, new Vector3(-30, 0, 0));
		Assert.InRange(me.transform.position.x, 29f, 33f);   // and walks on while the key is held
		Assert.Contains("초 후 워프 이용 가능", Game.Get<msg_mg>().detailLabel.text);   // arriving in the other portal
	}

	[Fact]
	public void ThePortalWorksOnlyInTheMatchAndEveryThirtySeconds()
	{
		using Game game = new Game();
		PlayerController me = Match.EnterRoom(game, 0, 1, out _, out _);
		game.Do("wait 1");
		// In the room before the start, portalMove is refused with the in-battle-only message.
		me.portalMove(1);
		Assert.Equal("전투중 이용 가능", Game.Get<msg_mg>().detailLabel.text);
		game.Do("GameManager.sBtn_excute", "wait 6");
		Engine.RunUntil(() => GameManager.GetInst().roomState == roomState.Playing, 30);
		me.portalMove(1);
		Vector3 there = me.transform.position;
		// 30 s − 9.5 s leaves 20.5 s of cooldown, shown as 20. The second warp is refused and the
		// character stays where the first one put it.
		game.Do("wait 9.5");
		me.portalMove(0);
		Assert.Equal("20초 후 워프 이용 가능", Game.Get<msg_mg>().detailLabel.text);
		Assert.Equal(there, me.transform.position);
	}

	[Fact]
	public void KillingBobPaysTheRewardDropsHisCoinsAndPostsTheKill()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out PhotonPlayer bob);
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi0", "40" + U + "600" + U + "0" + U + "0");   // bob is hurt
		PhotonStandIn.RpcFrom(bob, enemy.view, "SendCR", "3");   // and carries 3 coins
		float points = Points(me);
		// One 50 hit kills bob from 40 HP and pays 100 XP and 300 P.
		game.Do("key A");
		Assert.Equal("+100 XP   +300 P", Game.Get<msg_mg>().detailLabel.text);
		Assert.InRange(Points(me), points + 300, points + 310);
		Assert.Equal("1", me.GameInfo[4]);      // alice's kills
		Assert.Equal("1", enemy.GameInfo[5]);   // bob's deaths
		Assert.Equal("앨리스님이 적을 처치하였습니다.", Game.Banner);
		Assert.Equal("앨리스", Feed.list[0].label[0].text);
		Assert.Equal("bob", Feed.list[0].label[1].text);
		// bob's 3 coins appear as active capture points.
		CapturePoint[] coins = GameManager.GetInst().crList.Where(c => c.gameObject.activeSelf).ToArray();
		Assert.Equal(3, coins.Length);
		// Walking through the first coin picks up all three: none stays active, and GameInfo[2]
		// rises by 3 × 2.
		WalkInto(me, coins[0].transform.position);
		Engine.Run(0.5f);
		Assert.Equal(6, DataConverter.GetInst().d_int(me.GameInfo[2]));   // 3 coins of 2
		Assert.DoesNotContain(GameManager.GetInst().crList, c => c.gameObject.activeSelf);
		game.Do("wait 31");
		Assert.False(Feed.list[0].gameObject.activeSelf);   // the row expires after 30 s
	}

	[Fact]
	public void AKilledPlayerCountsDownTenSecondsAndRespawnsWithFullHp()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out PhotonPlayer bob);
		PhotonStandIn.RpcFrom(bob, me.view, "Sendi0", "0" + U + "600" + U + "0" + U + "0");   // bob's hits took all of alice's HP
		// SendDeadInfo at the current network time starts the 10 s count, which reads 9 after one
		// second.
		PhotonStandIn.RpcFrom(bob, me.view, "SendDeadInfo", me.view.viewID, "bob", 1, PhotonNetwork.time);
		game.Do("wait 1");
		Assert.True(me.deadsw);
		Assert.Equal("9", GameManager.GetInst().dCountLabel.text);
		Vector3 at = me.transform.position;
		game.Do("key RightArrow 1");
		Assert.Equal(at, me.transform.position);   // the dead don't walk
		// 1 s wait, 1 s held key and 9 s wait add up to 11 s, past the 10 s count, so alice is
		// back at full HP.
		game.Do("wait 9");
		Assert.False(me.deadsw);
		Assert.Equal(600, Hp(me));
		Assert.False(GameManager.GetInst().dCountLabel.enabled);
	}

	[Fact]
	public void AHitMobChasesAndAttacksItsHitterAndGoesHomeWhenLedAway()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		MobController mob = Mob(0);
		Vector3 home = mob.transform.position;
		// Mob 0 has 200 HP. One 50 hit leaves 150 and makes alice's transform its controller.
		HitMob(game, me, mob);
		Assert.Equal(150, MobHp(mob));
		Assert.Equal(new[] { "50" }, mob.bar_hp.GetComponent<UIFollowTarget>().text.list.Select(e => e.text).ToArray());
		Assert.Same(me.transform, mob.controller);
		game.Do("key RightArrow 1");
		game.Do("wait 2");
		Assert.True(mob.transform.position.x > home.x + 1);   // it follows
		Assert.True(Hp(me) < 600);                             // and bites (attack 20 against armour 20)
		// Three more seconds of walking take the chasing mob past its range from home.
		game.Do("key RightArrow 3");
		game.Do("wait 1");
		Assert.Equal(home, mob.transform.position);            // more than 7 units from home: back it goes
		Assert.Null(mob.controller);
	}

	[Fact]
	public void AKilledMobPaysTheKillerAndComesBackAfterAMinute()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out PhotonPlayer bob);
		MobController mob = Mob(0);
		// A mob's payload has two values, HP and max HP, against a player's four.
		PhotonStandIn.RpcFrom(bob, mob.view, "Sendi0", "40" + U + "200");   // bob's hits left it 40 HP
		HitMob(game, me, mob);
		Assert.Equal("+50 XP   +100 P", Game.Get<msg_mg>().detailLabel.text);
		// State 99 with the collider off marks the dead mob. It is still so at 59 s and back with
		// full HP after 60.5 s.
		Assert.Equal(99, mob.state);
		Assert.False(mob.colliderTemp.enabled);
		game.Do("wait 59");
		Assert.Equal(99, mob.state);
		game.Do("wait 1.5");
		Assert.Equal(200, MobHp(mob));
		Assert.True(mob.colliderTemp.enabled);
	}

	[Fact]
	public void MobBuffsAndTheMapBuffShowOnThePlayerAndAddDamage()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out PhotonPlayer bob);
		MobController mob1 = Mob(1), mob2 = Mob(2);
		PhotonStandIn.RpcFrom(bob, mob1.view, "Sendi0", "40" + U + "200");
		HitMob(game, me, mob1);
		// Killing mob 1 gives buff 20 and shows the first effect object.
		Assert.Contains((bf_type)20, me.bfList);
		Assert.True(me.effectTemp.pObj[0].activeSelf);
		// Learns and casts skill 0. Its 8 s cooldown becomes 6.8 s under the buff.
		game.Do("key.btn_sp 0", "key.inputValue 0");
		Assert.InRange(me.skill[0].sTImer - PhotonNetwork.time, 8 * 0.85 - 1, 8 * 0.85);   // cooldowns 15 % shorter
		WalkInto(me, new Vector3(0, 0, -30));   // the map buff: +20 damage
		Assert.True(me.effectTemp.pObj[1].activeSelf);
		game.Do("wait 1");
		HitMob(game, me, mob2);
		// Mob 2 takes 50 + 20 from the map buff = 70: 200 → 130.
		Assert.Equal(130, MobHp(mob2));
	}

	[Fact]
	public void APlayerInTheFogIsHiddenFromThoseOutsideIt()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out _);
		PhotonStandIn.QueueSerialized(enemy.view, 0, new Vector3(0, 0, -15), 0f);   // bob stands in the fog
		game.Do("wait 0.5");
		// With bob in the fog and alice outside, his skin is hidden and her fog overlay is off.
		Assert.False(enemy.skin.activeSelf);
		Assert.False(Game.Get<CameraController>().obj[0].activeSelf);
		WalkInto(me, new Vector3(-1, 0, -15));   // alice walks in too: her screen darkens and she sees him
		Assert.True(Game.Get<CameraController>().obj[0].activeSelf);
		Assert.True(enemy.skin.activeSelf);
		game.Do("key RightArrow 3");   // and out again
		Assert.False(Game.Get<CameraController>().obj[0].activeSelf);
		Assert.False(enemy.skin.activeSelf);
	}

	[Fact]
	public void HoldingTheLeftButtonOnTheGroundPlacesTheMarker()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out _, out _);
		mp marker = Game.Get<mp>();
		game.Do("click 640 360");     // the screen centre: the player's own spot
		Assert.False(marker.particle.isPlaying);
		game.Do("click 1280 360");    // the right edge
		Assert.True(marker.particle.isPlaying);
		// The marker lands on the ground plane at y = 0, about 10 units right of the player at the
		// same depth.
		Assert.Equal(0, marker.transform.position.y, 3);
		Assert.InRange(marker.transform.position.x - me.transform.position.x, 9f, 11.5f);
		Assert.Equal(me.transform.position.z, marker.transform.position.z, 1);
	}

	[Fact]
	public void CharactersAndMobsStreamTheirStateAndPosition()
	{
		using Game game = new Game();
		PlayerController me = StartMatch(game, out PlayerController enemy, out _);
		object[] mine = PhotonStandIn.LastSerialized(me.view);
		// Each character streams state, position and yaw, in that order, the same layout
		// QueueSerialized feeds for bob.
		Assert.Equal(new object[] { me.state, me.transform.position, me.transform.eulerAngles.y }, mine);
		PhotonStandIn.QueueSerialized(enemy.view, 1, new Vector3(5, 0, 5), 90f);   // bob runs, facing +x
		game.Do("wait 0.5");
		// After 0.5 s the first update puts bob exactly at the sent spot, facing 90 degrees.
		Assert.Equal(1, enemy.state);
		Assert.Equal(new Vector3(5, 0, 5), enemy.transform.position);
		Assert.Equal(90, enemy.transform.eulerAngles.y, 1);
		PhotonStandIn.QueueSerialized(enemy.view, 1, new Vector3(6, 0, 5), 90f);   // a small step is eased toward
		Engine.Run(0.1f);
		// After 0.1 s the one-unit step leaves bob strictly between the old and new x.
		Assert.InRange(enemy.transform.position.x, 5.01f, 5.99f);
		MobController mob = Mob(0);   // a scene mob: the master client (alice) streams it
		object[] mobStream = PhotonStandIn.LastSerialized(mob.view);
		// The mob stream uses the same layout: state at index 0, position at index 2.
		Assert.Equal(mob.state, mobStream[0]);
		Assert.Equal(mob.transform.position, mobStream[2]);
	}
}
