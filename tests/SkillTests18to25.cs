using System.Linq;
using UnityEngine;

// Characters 18 to 25 in a started match: alice plays the character, bob (champion 1, a second client through the Photon
// stand-in) stands one unit in front of her. Damage values are each character's row of the game tables at skill level 1.
public class SkillTests18to25
{
	static string U { get { return DataConverter.GetInst().unit[0]; } }
	static DataConverter D { get { return DataConverter.GetInst(); } }

	// A match where alice reached level 6 (700 XP, as kills and time give it) and learned each skill once; bob's client
	// reports 1000 HP so that every skill lands before he falls. Alice's 5 % crit chance is set to 0 so hits are exact.
	static PlayerController Learned(Game game, int champion, out PlayerController enemy, out PhotonPlayer bob, out RpcLog bobGets)
	{
		PlayerController me = Match.Start(game, champion, 1, out enemy, out bob);
		me.SendxpFunc(D.e("700"));
		game.Do("key.btn_sp 0", "key.btn_sp 1", "key.btn_sp 2", "key.btn_sp 3");
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi0", "1000" + U + "1000" + U + "0" + U + "0");
		me.status[3].value[0] = D.e("0");
		bobGets = enemy.gameObject.AddComponent<RpcLog>();
		return me;
	}

	static float Atk(PlayerController p)
	{
		return D.d_float(p.status[1].value[0]);
	}

	// How much HP bob loses while these lines run.
	static float Hit(Game game, PlayerController enemy, params string[] lines)
	{
		float before = Match.Hp(enemy);
		game.Do(lines);
		return before - Match.Hp(enemy);
	}

	[Fact]
	public void Char18AxesBuffShotAndReturningBladeHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 18, out PlayerController enemy, out _, out RpcLog bobGets);
		SkillController4 c = me.GetComponent<SkillController4>();
		float atk = Atk(me);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));          // the homing axe: the attack stat
		game.Do("key Q");
		Assert.Equal(1, c.axeCount);                                     // one axe in stock
		Assert.Equal(48 + atk * 0.4f, Hit(game, enemy, "key A", "wait 1"), 2);   // the stocked axe is thrown instead
		Assert.Equal(0, c.axeCount);
		game.Do("key W");                                                // 3 s of +20 speed and +20 attack speed
		Assert.Equal(new[] { bf_type.TimedBuff, bf_type.AttackSpeedBuff }, me.bfList);
		Assert.Equal(new[] { "20", "20" }, me.bfValueList.Select(v => D.d_string(v)));
		Assert.All(me.bfTimeList, t => Assert.InRange(t - PhotonNetwork.time, 2.4, 3));
		Assert.Equal(72 + atk * 0.45f, Hit(game, enemy, "key E", "wait 1"), 2);   // the shot pushes bob aside, slowed by 20 for 1 s
		Assert.Matches(@"^7 [0-9.]+/[LR]/[0-9.]+/-20$", bobGets.Calls.Single());
		Assert.Equal(2 * (180 + atk * 0.6f), Hit(game, enemy, "key R", "wait 2"), 2);   // the blade hits going out and coming back
		Assert.False(c.skillThreeActive);
	}

	[Fact]
	public void Char18StockedAxesFallOffAfterFiveIdleSecondsAndQWaitsForItsCooldown()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 18, out _, out _, out _);
		SkillController4 c = me.GetComponent<SkillController4>();
		game.Do("key Q", "key Q");
		Assert.Equal(1, c.axeCount);      // the second press falls in the 8 s cooldown
		game.Do("wait 5");
		Assert.Equal(0, c.axeCount);
		game.Do("wait 2.5", "key Q");
		Assert.Equal(1, c.axeCount);
	}

	[Fact]
	public void SkillsNotLearnedDoNothingAndSilenceHoldsThemForItsTime()
	{
		using Game game = new Game();
		PlayerController me = Match.Start(game, 18, 1, out _, out PhotonPlayer bob);
		SkillController4 c = me.GetComponent<SkillController4>();
		game.Do("key Q", "key.inputValue 0");
		Assert.Equal(0, c.axeCount);
		game.Do("key.btn_sp 0");
		PhotonStandIn.RpcFrom(bob, me.view, "Sendcc", me.view.viewID, 3, "3");
		Assert.Equal("침묵", Game.Get<msg_mg>().detailLabel.text);
		game.Do("key Q");
		Assert.Equal(0, c.axeCount);
		game.Do("wait 2.5", "key Q");
		Assert.Equal(1, c.axeCount);
		// a skill whose cooldown ends inside a silence waits for the silence: 1 s before Q is ready, bob silences her for 3 s
		game.Do("wait 6");
		PhotonStandIn.RpcFrom(bob, me.view, "Sendcc", me.view.viewID, 3, "3");
		game.Do("wait 1.5", "key Q");
		Assert.Equal(0, c.axeCount);
		game.Do("wait 1", "key Q");
		Assert.Equal(1, c.axeCount);
	}
	// bob's client streams his position: that many units in front of alice.
	static void BobAt(PlayerController me, PlayerController enemy, float units)
	{
		Match.MoveTo(enemy, me.transform.position + me.transform.forward * units);
	}

	[Fact]
	public void Char19ShotTrapHealAndTransformedStrikesHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 19, out PlayerController enemy, out _, out _);
		PlayerSkills2 c = me.GetComponent<PlayerSkills2>();
		float atk = Atk(me);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));                  // the attack's bullet
		float hp = Match.Hp(me);
		game.Do("key E");                                                        // heals sv0[2] 57 + 45 % of attack
		Assert.Equal(hp + 57 + atk * 0.45f, Match.Hp(me), 2);
		Assert.Equal(bf_type.AttackSpeedBuff, me.bfList.Single());
		BobAt(me, enemy, 2);
		float shot = Hit(game, enemy, "key Q", "wait 1");                        // 38 + 40 % of attack, +50 % a unit flown
		Assert.InRange(shot, (38 + atk * 0.4f) * 1.45f, (38 + atk * 0.4f) * 1.55f);
		Assert.Contains(enemy.gameObject, c.passiveList);                        // bob is marked
		BobAt(me, enemy, 1);
		Assert.Equal(48 + atk * 0.4f, Hit(game, enemy, "key W", "wait 2"), 2);   // the trap arms after 1 s under bob
		game.Do("key R");                                                        // transformed: the other cooldowns are over
		Assert.True(c.skin3Active);
		Assert.All(me.skill.Take(3), s => Assert.True(s.sTImer <= PhotonNetwork.time));
		float missing = 1000 - Match.Hp(enemy);                                  // skill 0 strike: 45 + 6 % of bob's missing HP, +25 % on a mark
		Assert.Equal((45 + missing * 0.06f) * 1.25f, Hit(game, enemy, "key Q", "wait 1"), 2);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));                  // the transformed attack: a melee hit
		Assert.Equal(71 + atk * 0.5f, Hit(game, enemy, "key W", "wait 1"), 2);   // the dash strike
		Assert.True(me.transform.position.z > enemy.transform.position.z);      // alice dashed past bob
		BobAt(me, enemy, 0.5f);
		Assert.Equal(81 + atk * 0.55f, Hit(game, enemy, "key E", "wait 1"), 2);  // the transformed field
	}

	[Fact]
	public void Char19StartsWithSkill3LearnedAndItsFreeLevelLeavesThePointForQ()
	{
		using Game game = new Game();
		PlayerController me = Match.Start(game, 19, 1, out _, out _);
		Assert.Equal(new[] { 0, 0, 0, 1 }, me.sManager.Select(v => D.d_int(v)));
		game.Do("key.btn_sp 0", "key R");
		Assert.Equal(1, D.d_int(me.sManager[0]));
		Assert.True(me.GetComponent<PlayerSkills2>().skin3Active);
		Assert.Equal("19_0_1", Game.Get<key>().cSpriteImage[1].spriteName);     // the transformed icons
	}

	[Fact]
	public void Char20BladeMarkBlinkStrikeAndSphereHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 20, out PlayerController enemy, out _, out _);
		SkillController5 c = me.GetComponent<SkillController5>();
		float atk = Atk(me);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));                  // a melee hit
		Assert.Equal(40 + atk * 0.4f, Hit(game, enemy, "key Q", "wait 0.5"), 2); // the blade, which marks bob for 4 s
		Assert.Single(c.particleList);
		Assert.Equal(atk + 40 + atk * 0.3f, Hit(game, enemy, "key A", "wait 1"), 2);   // the next hit bursts the mark
		Assert.Empty(c.particleList);
		game.Do("key W");                                                        // 1 s of +20 speed
		Assert.Equal(bf_type.TimedBuff, me.bfList.Single());
		Assert.Equal("20", D.d_string(me.bfValueList.Single()));
		Vector3 behind = enemy.transform.position - enemy.transform.forward;
		Assert.Equal(60 + atk * 0.45f, Hit(game, enemy, "key E", "wait 1"), 2);  // she blinks behind bob and strikes
		Assert.Equal(behind.x, me.transform.position.x, 1);
		Assert.Equal(behind.z, me.transform.position.z, 1);
		// the sphere pulses 14 times, 0.2 s apart, each a twelfth of 150 + 60 % of attack; then she stands again
		Assert.Equal(14 * (150 + atk * 0.6f) / 12, Hit(game, enemy, "key R", "wait 3.5"), 1);
		Assert.Equal(0, me.state);
	}

	[Fact]
	public void Char20KillTakesFifteenSecondsOffEveryCooldown()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 20, out PlayerController enemy, out PhotonPlayer bob, out _);
		game.Do("key Q", "key E", "wait 1");
		double[] before = me.skill.Select(s => s.sTImer).ToArray();
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi0", "10" + U + "1000" + U + "0" + U + "0");
		game.Do("key A", "wait 1");
		Assert.True(Match.Hp(enemy) <= 0);
		Assert.Equal(before.Select(t => t - 15), me.skill.Select(s => s.sTImer));
	}

	[Fact]
	public void Char21sDashInsideHerZoneCoolsDownInTwoSeconds()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 21, out _, out _, out _);
		game.Do("key W");   // her zone lasts 1 s
		Program.Do("key Q");
		Assert.Equal(2, me.skill[0].sTImer - PhotonNetwork.time, 1);
	}

	[Fact]
	public void Char21StrikesMarkWolfAndBarrierWorkOnBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 21, out PlayerController enemy, out PhotonPlayer bob, out RpcLog bobGets);
		SkillController6 c = me.GetComponent<SkillController6>();
		float atk = Atk(me);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));                  // the attack's bullet, +3.97 vigour
		Assert.Equal(44 + atk * 0.4f, Hit(game, enemy, "key Q", "wait 1"), 2);   // the dash's strike, +9.73 vigour
		Assert.Equal(3.97f + 9.73f, D.d_float(c.s1Count), 2);
		BobAt(me, enemy, 1);
		Assert.Equal(0, Hit(game, enemy, "key E", "wait 1"));                    // the bolt marks bob and slows him by 20 for 1 s
		Assert.Equal("12 1/20", bobGets.Calls.Single());
		Assert.Equal(0, c.stackList.Single().stack);
		game.Do("key A", "wait 1", "key A", "wait 1");                           // each hit on the mark adds a stack
		Assert.Equal(2, c.stackList.Single().stack);
		Assert.Equal(66 + atk * 0.45f + 1000 * 0.01f, Hit(game, enemy, "key A", "wait 1"), 2);   // at 2 stacks the attack is the wolf strike
		Assert.Equal(55 + atk * 0.4f, Hit(game, enemy, "key W", "wait 3"), 2);   // the wolf guards the zone and bites bob
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi0", "150" + U + "1000" + U + "0" + U + "0");
		game.Do("key R", "wait 0.5");                                            // the barrier: no hit takes bob in it to 20 % or below
		Assert.Equal(0, Hit(game, enemy, "key A", "wait 1"));
		c.s1Count = D.e("100");                                                  // full vigour (26 hits or 20 s of walking): the next hit heals her
		float hp = Match.Hp(me);
		game.Do("key A", "wait 1");
		Assert.Equal(hp + 40, Match.Hp(me), 2);
		Assert.Equal(0, D.d_float(c.s1Count));
	}

	[Fact]
	public void Char22MountedHookChargesCrushingBlowAndDoubleChargeHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 22, out PlayerController enemy, out _, out RpcLog bobGets);
		CharacterSkills2 c = me.GetComponent<CharacterSkills2>();
		float atk = Atk(me);
		Assert.True(c.testsw);                                                   // she starts mounted
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));
		Assert.Equal(36 + atk * 0.4f, Hit(game, enemy, "key Q", "wait 3"), 2);   // the hook holds bob, then pulls him in and slows him
		Assert.Equal(new[] { "8 ", "12 1.5/50" }, bobGets.Calls);
		game.Do("key W");                                                        // 4 s of +0.5 attack speed and 4 charged blows
		Assert.Equal(bf_type.AttackSpeedBuff, me.bfList.Single());
		Assert.Equal(4, D.d_int(c.s1Count));
		float hp = Match.Hp(enemy);
		for (int i = 0; i < 3; i++) {
			Program.Do("key A");
			Engine.Run(0.75f);
		}
		Assert.Equal(3 * atk, hp - Match.Hp(enemy), 2);
		// the fourth: attack + 40 + (2 + 2 % of attack) % of bob's max HP, and the buff ends
		Assert.Equal(atk + 40 + 1000 * (2 + atk * 0.02f) * 0.01f, Hit(game, enemy, "key A", "wait 1"), 2);
		Assert.Empty(me.bfList);
		BobAt(me, enemy, 2);
		Assert.Equal(54 + atk * 0.45f, Hit(game, enemy, "key E", "wait 0.5"), 2);   // the charge runs through bob
		Assert.Equal("2", D.d_string(c.s2more));                                 // and opens a second charge for 4 s
		BobAt(me, enemy, 2);
		Assert.Equal(54 + atk * 0.45f, Hit(game, enemy, "key E", "wait 0.5"), 2);
		Assert.Equal("0", D.d_string(c.s2more));
		BobAt(me, enemy, 5);
		game.Do("key R", "wait 0.3");                                            // the shadow rises and she runs on
		Assert.True(c.sObj[3].activeSelf);
		// the second press: she leaps at bob for (8 + 2 % of attack) % of his max HP
		Assert.Equal(80 + atk * 0.2f, Hit(game, enemy, "key R", "wait 1"), 2);
	}

	// The hook flies a little beyond her 3 unit search: bob caught out there is slowed too when it pulls him in.
	[Fact]
	public void Char22HookCatchesBobBeyondHerSearchAndSlowsHimAsItPulls()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 22, out PlayerController enemy, out _, out RpcLog bobGets);
		BobAt(me, enemy, 3.5f);
		game.Do("key Q", "wait 3");
		Assert.Equal(new[] { "8 ", "12 1.5/50" }, bobGets.Calls);
	}

	[Fact]
	public void Char22DismountsAtLowHealthAndCourageFromHitsMountsHerAgainWithHalfHerHealth()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 22, out PlayerController enemy, out PhotonPlayer bob, out _);
		CharacterSkills2 c = me.GetComponent<CharacterSkills2>();
		PhotonStandIn.RpcFrom(bob, me.view, "Sendi0", "200" + U + "900" + U + "0" + U + "0");   // bob's hits leave her at 200 of 900
		game.Do("wait 0.5");
		Assert.False(c.testsw);
		Assert.Equal("용기 : 0", Game.Get<key>().stackLabel.text);
		game.Do("key E");
		Assert.Equal("탑승중 사용 가능", Game.Get<msg_mg>().detailLabel.text);  // the charge needs the mount
		BobAt(me, enemy, 2.5f);
		Assert.Equal(36 + Atk(me) * 0.4f, Hit(game, enemy, "key Q", "wait 1"), 2);   // on foot, skill 0 sends a wave 1.5 to 4.5 ahead
		BobAt(me, enemy, 1);
		game.Do("key A", "wait 0.7");
		Assert.Equal("용기 : 10", Game.Get<key>().stackLabel.text);              // each hit gives 10 courage
		for (int i = 0; i < 12 && !c.testsw; i++)
			game.Do("key A", "wait 0.7");
		Assert.True(c.testsw);                                                   // at 100 she mounts again
		Assert.True(Match.Hp(me) >= 200 + 450);                                  // mounting heals half her health
	}

	[Fact]
	public void Char23BladeMarksLeapRuneAndBurstHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 23, out PlayerController enemy, out _, out RpcLog bobGets);
		SkillController7 c = me.GetComponent<SkillController7>();
		float atk = Atk(me);
		// the blade hits going out and coming back (48 + 40 % of attack, slowing by 1), marking bob twice
		Assert.Equal(2 * (48 + atk * 0.4f), Hit(game, enemy, "key Q", "wait 3"), 2);
		Assert.Equal(2, c.pList.Single().stack);
		Assert.Equal(new[] { "9 -1", "9 -1" }, bobGets.Calls);
		BobAt(me, enemy, 1);
		// the third mark bursts (an attack's worth, slowing by 30), then the attack: +60 % of bob's missing HP
		float missing = 1000 - Match.Hp(enemy) + atk;
		Assert.Equal(atk + atk + missing * 0.6f, Hit(game, enemy, "key A", "wait 1"), 2);
		Assert.Equal("9 -30", bobGets.Calls.Last());
		game.Do("key E", "wait 0.5");                                            // she dashes on; for 3 s the next attack leaps
		Assert.True(c.sObj[2].activeSelf);
		missing = 1000 - Match.Hp(enemy);
		Assert.Equal(72 + atk * 0.45f + missing * 0.6f, Hit(game, enemy, "key A", "wait 1"), 2);
		Assert.Equal(enemy.transform.position.z + 1, me.transform.position.z, 1);   // she landed a step before bob
		BobAt(me, enemy, 1);
		float hp = Match.Hp(me);
		game.Do("key W", "wait 5");                                              // the rune under bob slows him by 40, then
		Assert.Equal(hp + 1 + atk * 0.2f, Match.Hp(me), 2);                      // alice standing by it heals and stuns him
		Assert.Equal(new[] { "9 -40", "5 0.8" }, bobGets.Calls.Skip(3).Distinct());
		BobAt(me, enemy, 1);
		hp = Match.Hp(me);
		Assert.Equal(100 + atk * 0.3f, Hit(game, enemy, "key R", "wait 1"), 2);  // the burst around her, and she heals
		Assert.Equal(hp + 180 + atk * 0.6f, Match.Hp(me), 2);
	}

	[Fact]
	public void Char24BoltsMarkLungeAndStanceHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 24, out PlayerController enemy, out PhotonPlayer bob, out RpcLog bobGets);
		PlayerSkills3 c = me.GetComponent<PlayerSkills3>();
		float atk = Atk(me);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));                  // the attack's bolt
		Assert.Equal(38 + atk * 0.4f, Hit(game, enemy, "key Q", "wait 1"), 2);   // the skill-0 bolt blinds bob for 1 s and marks him
		Assert.Equal("11 1", bobGets.Calls.Single());
		Assert.Single(c.pList, m => m.gameObject.activeSelf);
		Assert.Equal(atk * 1.383f, Hit(game, enemy, "key A", "wait 1"), 2);      // a bolt at the mark: ×1.383, and 3 s of haste
		Assert.DoesNotContain(c.pList, m => m.gameObject.activeSelf);
		Assert.Equal(new[] { bf_type.AttackSpeedBuff, bf_type.TimedBuff }, me.bfList);
		Assert.Equal(new[] { "0.2", "10" }, me.bfValueList.Select(v => D.d_float(v).ToString(System.Globalization.CultureInfo.InvariantCulture)));
		game.Do("key W");                                                        // marks the nearest enemy
		Assert.Single(c.pList, m => m.gameObject.activeSelf);
		BobAt(me, enemy, 2);
		Assert.Equal(57 + atk * 0.45f, Hit(game, enemy, "key E", "wait 1"), 2);  // she lunges at bob: pushed back and slowed by 20 for 1 s
		Assert.Equal(new[] { "1 ", "12 1/20" }, bobGets.Calls.Skip(1));
		BobAt(me, enemy, 1);
		game.Do("key R", "wait 3");                                              // the stance: +20 speed until she is hit
		Assert.Equal("20", D.d_string(me.bfValueList.Last()));
		float hp = Match.Hp(enemy);
		PhotonStandIn.RpcFrom(bob, me.view, "SendHit", me.view.viewID, D.e("30"), 1, false, false, PhotonNetwork.time);
		game.Do("wait 0.5");                                                     // bob's hit ends it in a blast of 60 % of attack
		Assert.Equal(atk * 0.6f, hp - Match.Hp(enemy), 2);
		Assert.DoesNotContain(bf_type.TimedBuff, me.bfList);
	}

	[Fact]
	public void Char25ShotsZoneShellDashAndRapidFireHitBobForTheTableValues()
	{
		using Game game = new Game();
		PlayerController me = Learned(game, 25, out PlayerController enemy, out PhotonPlayer bob, out _);
		PlayerSkills4 c = me.GetComponent<PlayerSkills4>();
		float atk = Atk(me);
		Assert.Equal(atk, Hit(game, enemy, "key A", "wait 1"));                  // the attack's bullet
		Assert.Equal(40 + atk * 0.4f, Hit(game, enemy, "key Q", "wait 1"), 2);   // the zone around her, live from 0.4 to 0.6 s
		Assert.True(c.passive);                                                  // after a skill the next attack fires twice
		Assert.Equal(2 * atk, Hit(game, enemy, "key A", "wait 1"), 2);
		Assert.False(c.passive);
		BobAt(me, enemy, 2);
		Assert.Equal(50 + atk * 0.4f, Hit(game, enemy, "key W", "wait 1"), 2);   // the shell bursts once on bob: 50 + 40 % of attack
		Vector3 start = me.transform.position;
		Assert.Equal(0, Hit(game, enemy, "key E", "wait 0.3"));                  // the dash
		Assert.True(Vector3.Distance(start, me.transform.position) > 1);
		BobAt(me, enemy, 1.5f);
		double cooldown = me.skill[2].sTImer;
		Assert.Equal(2 * atk, Hit(game, enemy, "key A", "wait 1"), 2);           // the double shot after it takes 2 s a hit off the dash
		Assert.Equal(cooldown - 4, me.skill[2].sTImer, 3);
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi0", "5000" + U + "5000" + U + "0" + U + "0");
		BobAt(me, enemy, 2);
		float volley = Hit(game, enemy, "key R", "wait 5");                      // rapid fire: 30 bullets in 4.5 s, 150 + 60 % of attack each
		float bullet = 150 + atk * 0.6f;
		Assert.InRange(volley / bullet, 20, 30);
		Assert.Equal(System.Math.Round(volley / bullet), volley / bullet, 3);
	}
}
