using UnityEngine;

public class SkillTests0to8
{
	static DataConverter D { get { return DataConverter.GetInst(); } }

	// A started match with alice's champion at in-match level 7 (XP as from kills and mobs), skills 0-3 learned once,
	// no crits (her crit chance 0), and a recorder of the crowd control her client sends to bob's character.
	static PlayerController Start(Game game, int champion, out PlayerController enemy, out PhotonPlayer bob, out RpcLog cc)
	{
		PlayerController me = Match.Start(game, champion, 1, out enemy, out bob);
		me.SendxpFunc(D.e("950"));
		game.Do("key.btn_sp 0", "key.btn_sp 1", "key.btn_sp 2", "key.btn_sp 3");
		me.status[3].value[0] = D.e("0");
		cc = enemy.gameObject.AddComponent<RpcLog>();
		return me;
	}

	// bob's hits left alice this much HP (her copy's HP as his client sends it).
	static void HurtTo(PlayerController me, PhotonPlayer bob, string hp)
	{
		string u = D.unit[0];
		PhotonStandIn.RpcFrom(bob, me.view, "Sendi0", hp + u + me.status[0].value[1] + u + me.status[0].value[2] + u + me.status[0].value[3]);
	}

	// bob's client streams his character one unit in front of alice's again.
	static void BobInFront(PlayerController me, PlayerController bob)
	{
		PhotonStandIn.QueueSerialized(bob.view, 0, me.transform.position + me.transform.forward, 0f);
		Engine.Run(0.2f);
	}

	// Skills on a mob: Leon's knock-up hits it without the silence, his last strike takes 10 % of its missing HP.
	[Fact]
	public void LeonsKnockUpAndLastStrikeHitAMob()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 0, out _, out PhotonPlayer bob, out RpcLog cc);
		MobController mob = GameObject.Find("mob0").GetComponent<MobController>();
		PhotonStandIn.RpcFrom(bob, mob.view, "Sendi0", "1000" + D.unit[0] + "2000");   // bob's client reports it at 1000 of 2000 HP
		me.transform.position = mob.transform.position + new Vector3(1, 0, 0);
		game.Do("key W");
		Assert.Equal(920.4, D.d_float(mob.status[0].value[0]), 1);   // 50 + 40 % of attack 74
		Assert.Empty(cc.Types);
		game.Do("wait 1", "key R");
		Assert.Equal(662.44, D.d_float(mob.status[0].value[0]), 1);   // 150 + 10 % of its 1079.6 missing HP
	}

	[Fact]
	public void LeonsAttackAndSkillsHitBobSilenceHimAndShieldLeon()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 0, out PlayerController bob, out _, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7
		game.Do("wait 1", "key Q", "wait 1");
		Assert.Equal(317.2, Match.Hp(bob), 1);   // the spin hits 3 times in its second: 40 + 40 % of attack each
		game.Do("key W");
		Assert.Equal(237.6, Match.Hp(bob), 1);   // 50 + 40 % of attack, and silence
		Assert.Equal(new[] { (int)ccType.type_2 }, cc.Types);
		game.Do("wait 1", "key E");
		Assert.Equal(new[] { bf_type.type_dr }, me.bfList);   // 20 % less damage taken for 3 s
		Assert.Equal("20", me.bfValueList[0]);
		game.Do("key R");
		Assert.Equal(51.4, Match.Hp(bob), 1);   // 150 + 10 % of bob's 362.4 missing HP
	}

	[Fact]
	public void AriasAttackAndSkillsHitBobHealAriaAndRaiseHerAttack()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 1, out PlayerController bob, out PhotonPlayer bobPlayer, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7
		game.Do("wait 1", "key Q", "wait 1");
		Assert.Equal(452.4, Match.Hp(bob), 1);   // the area hits once: 44 + 40 % of attack, and knocks up
		game.Do("key W", "wait 0.5");
		Assert.Equal(367.8, Match.Hp(bob), 1);   // the dash hits: 55 + 40 % of attack, and pushes
		Assert.Equal(new[] { (int)ccType.type_1, (int)ccType.type_0 }, cc.Types);
		HurtTo(me, bobPlayer, "100");
		game.Do("wait 1", "key E");
		Assert.Equal(199.3, Match.Hp(me), 1);   // heals 66 + 45 % of attack
		game.Do("wait 1", "key R");
		Assert.Equal(new[] { bf_type.type_dr, bf_type.type_ai }, me.bfList);   // 30 % less damage taken and +20 attack
		game.Do("wait 1", "key A");
		Assert.Equal(273.8, Match.Hp(bob), 1);
	}

	[Fact]
	public void KaisAttackAndSkillsHitBobHealKaiAndPullAndSlowBob()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 2, out PlayerController bob, out PhotonPlayer bobPlayer, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7
		HurtTo(me, bobPlayer, "100");
		game.Do("wait 1", "key Q", "wait 1");
		Assert.Equal(460.4, Match.Hp(bob), 1);   // the area hits once: 36 + 40 % of attack
		Assert.Equal(100 + (D.d_float(me.max_value0()) - 100) * 0.1, Match.Hp(me), 1);   // and heals 10 % of the missing HP
		game.Do("key W");
		Assert.Equal(460.4, Match.Hp(bob), 1);   // pulls and slows, no damage
		Assert.Equal(new[] { (int)ccType.type_3, (int)ccType.type_11 }, cc.Types);
		game.Do("wait 1", "key E");
		Assert.Equal(373.1, Match.Hp(bob), 1);   // 54 + 45 % of attack, and slows
		game.Do("wait 1", "key R");
		Assert.Equal(193.7, Match.Hp(bob), 1);   // 135 + 60 % of attack
		Assert.Equal(new[] { (int)ccType.type_3, (int)ccType.type_11, (int)ccType.type_11 }, cc.Types);
	}

	[Fact]
	public void LunasFireHitsBobHarderAfterTheDashOnEveryThirdHitAndInTheUltimate()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 3, out PlayerController bob, out _, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7, the fire flies to bob
		game.Do("wait 1", "key Q");
		Assert.Contains(bf_type.type_c3_s0, me.bfList);   // the dash: the next hit +20 % for 3 s
		game.Do("wait 1");
		BobInFront(me, bob);
		game.Do("key A");
		Assert.Equal(437.2, Match.Hp(bob), 1);
		Assert.DoesNotContain(bf_type.type_c3_s0, me.bfList);
		game.Do("wait 1", "key W");
		Assert.Equal(347.6, Match.Hp(bob), 1);   // the shot: 60 + 40 % of attack, and a push
		Assert.Equal(new[] { (int)ccType.type_0 }, cc.Types);
		game.Do("wait 1", "key A");
		Assert.Equal(261.6, Match.Hp(bob), 1);   // the third hit burns 2 % of bob's 600 HP more (skill 2)
		game.Do("wait 1", "key R", "wait 1", "key A");
		Assert.Contains(bf_type.type_ai, me.bfList);   // the ultimate: +60 attack for 5 s
		Assert.Equal(127.6, Match.Hp(bob), 1);
	}

	// Luna's fire flies to the mob's body (MobController.rootObj): it lands from two units below the mob, where it flew off
	// while the mob's own objects stood at the map's origin.
	[Fact]
	public void LunasFireHitsAMobFromBelowIt()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 3, out _, out _, out _);
		MobController mob = GameObject.Find("mob0").GetComponent<MobController>();
		me.transform.position = mob.transform.position + new Vector3(0, 0, -2);
		game.Do("key A", "wait 1");
		Assert.Equal(126, D.d_float(mob.status[0].value[0]));   // 200 - attack 74
	}

	[Fact]
	public void ZerosShotMarksBobForTheFollowUpDashAndHisSkillsHealSlowAndPush()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 4, out PlayerController bob, out PhotonPlayer bobPlayer, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7
		game.Do("wait 1", "key Q");
		Assert.Equal(458.4, Match.Hp(bob), 1);   // the shot: 38 + 40 % of attack
		game.Do("key Q", "wait 0.5");   // the follow-up dashes to the marked bob: the same and 5 % of his missing HP
		Assert.Equal(383.7, Match.Hp(bob), 1);
		Assert.Equal(bob.transform.position.x, me.transform.position.x, 0);
		HurtTo(me, bobPlayer, "100");
		game.Do("key W");
		Assert.Equal(177.6, Match.Hp(me), 1);   // the dash heals 48 + 40 % of attack
		game.Do("wait 1");
		BobInFront(me, bob);
		game.Do("key E");
		Assert.Equal(293.4, Match.Hp(bob), 1);   // the area: 57 + 45 % of attack, and slows
		game.Do("wait 1", "key R");
		Assert.Equal(107.0, Match.Hp(bob), 1);   // 142 + 60 % of attack, and a push
		Assert.Equal(new[] { (int)ccType.type_11, (int)ccType.type_0 }, cc.Types);
	}

	[Fact]
	public void ZerosFollowUpDashLapsesThreeSecondsAfterTheShot()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 4, out PlayerController bob, out _, out _);
		game.Do("key Q", "wait 3");
		Assert.Equal(600 - 67.6, Match.Hp(bob), 1);
		Vector3 at = me.transform.position;
		game.Do("key Q", "wait 1");   // no mark left, and the shot is on its cooldown
		Assert.Equal(600 - 67.6, Match.Hp(bob), 1);
		Assert.Equal(at, me.transform.position);
	}

	[Fact]
	public void MikasChargeGrenadeAndFlurryHitBobAndTheTimeAcceleratorAddsHisMaxHp()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 5, out PlayerController bob, out _, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7
		game.Do("wait 1", "key Q");
		Assert.Equal(456.4, Match.Hp(bob), 1);   // the charge: 40 + 40 % of attack
		Assert.InRange(me.skill[0].sTImer - PhotonNetwork.time, 2.5, 3.2);   // a hit leaves 40 % of the 8 s cooldown
		game.Do("wait 1", "key W");
		Assert.Contains(bf_type.type_c5_s1, me.bfList);   // no damage or cc for 0.75 s
		game.Do("wait 0.5");
		Assert.Equal(376.8, Match.Hp(bob), 1);   // the grenade goes off: 50 + 40 % of attack, and slows
		game.Do("wait 1", "key E");
		Assert.Equal(190.2, Match.Hp(bob), 1);   // the flurry always crits: (60 + 45 % of attack) x 2, and slows
		Assert.Equal(new[] { (int)ccType.type_11, (int)ccType.type_11 }, cc.Types);
		game.Do("wait 1", "key R");
		Assert.Contains(bf_type.type_c5_s3, me.bfList);   // 4 attacks add 150 + 60 % of attack, in % of bob's max HP
		game.Do("wait 1", "key A");
		Assert.Equal(190.2 - 74 - 600 * 1.944, Match.Hp(bob), 1);
	}

	[Fact]
	public void MikaShrugsOffCrowdControlWhileHerGrenadeIsOut()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 5, out _, out PhotonPlayer bobPlayer, out _);
		game.Do("key W");
		PhotonStandIn.RpcFrom(bobPlayer, me.view, "Sendcc", me.view.viewID, (int)ccType.type_4, "2");
		Assert.NotEqual("기절", Game.Get<msg_mg>().detailLabel.text);
		game.Do("wait 1");
		PhotonStandIn.RpcFrom(bobPlayer, me.view, "Sendcc", me.view.viewID, (int)ccType.type_4, "2");
		Assert.Equal("기절", Game.Get<msg_mg>().detailLabel.text);
	}

	[Fact]
	public void ThorsShotsStrikeSpinAndBombHitBobAndTheStrikeHealsThor()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 6, out PlayerController bob, out PhotonPlayer bobPlayer, out _);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7, the shot flies to bob
		HurtTo(me, bobPlayer, "100");
		game.Do("wait 1", "key Q");
		Assert.Equal(452.4, Match.Hp(bob), 1);   // the strike: 44 + 40 % of attack
		Assert.Equal(115.8, Match.Hp(me), 1);   // heals 1 + 20 % of attack
		game.Do("wait 1", "key W");
		Assert.Contains(bf_type.type_c5_s1, me.bfList);   // untouchable while spinning
		game.Do("wait 2");
		// 7 hits, every 0.3 s of the 2 s spin, each a sixth of 55 + 5 % of Thor's max HP
		double spin = 7 * (55 + D.d_float(me.max_value0()) * 0.05) / 6;
		Assert.Equal(452.4 - spin, Match.Hp(bob), 1);
		game.Do("wait 2", "key E");
		Assert.Equal(378.4 - spin, Match.Hp(bob), 1);   // skill 2's shot: the attack's damage
		game.Do("wait 1", "key R");
		Assert.Equal(378.4 - spin, Match.Hp(bob), 1);
		game.Do("wait 5");
		Assert.Equal(169.0 - spin, Match.Hp(bob), 1);   // the bomb goes off after 4.9 s: 165 + 60 % of attack
	}

	[Fact]
	public void SerasDartsHitAndSilenceBobHerRushSpeedsHerAndHerTrapGoesOffUnderBob()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 7, out PlayerController bob, out _, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(438.7, Match.Hp(bob), 1);   // attack 74 at level 7, and skill 2 (learned) adds 54 + 45 % of attack
		game.Do("wait 1", "key Q");
		Assert.Equal(373.1, Match.Hp(bob), 1);   // the dart: 36 + 40 % of attack, and a silence
		Assert.Equal(new[] { (int)ccType.type_2 }, cc.Types);
		game.Do("key W");
		Assert.Contains(bf_type.TimedBuff, me.bfList);   // 20 % faster for 3 s
		game.Do("key R");   // the trap, a third of a unit in front of her: under bob, who stands there
		Assert.Single(GameObject.FindGameObjectsWithTag("teemo_trap"));
		Assert.Equal(373.1, Match.Hp(bob), 1);
		game.Do("wait 1");   // it arms after a second and goes off
		Assert.Equal(373.1 - 135 - D.d_float(me.max_value0()) * 0.04, Match.Hp(bob), 1);   // 135 + 4 % of Sera's max HP, and slows
		Assert.Equal(new[] { (int)ccType.type_2, (int)ccType.type_11 }, cc.Types);
		Assert.Empty(GameObject.FindGameObjectsWithTag("teemo_trap"));
	}

	[Fact]
	public void BellsBoltsAndOrbHitBobAndHerHealsMendHerMoreWhenLow()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 8, out PlayerController bob, out PhotonPlayer bobPlayer, out RpcLog cc);
		game.Do("key A");
		Assert.Equal(526, Match.Hp(bob));   // attack 74 at level 7, the bolt flies to bob
		game.Do("wait 1", "key Q");
		Assert.Equal(448.4, Match.Hp(bob), 1);   // the bolt bursts around bob: 48 + 40 % of attack
		HurtTo(me, bobPlayer, "100");
		game.Do("key W");
		Assert.Equal(189.6, Match.Hp(me), 1);   // heals 60 + 40 % of attack
		game.Do("key E");
		Assert.Equal(343.1, Match.Hp(bob), 1);   // the orb: 72 + 45 % of attack, and a silence
		Assert.Equal(new[] { (int)ccType.type_2 }, cc.Types);
		game.Do("key R");
		Assert.Equal(189.6 + 224.4 * 1.4, Match.Hp(me), 1);   // heals 180 + 60 % of attack, 40 % more at 40 % HP or less
	}

	// The rules the skills rest on.

	[Fact]
	public void ASkillNotLearnedYetDoesNotFire()
	{
		using Game game = new Game();
		PlayerController me = Match.Start(game, 0, 1, out PlayerController bob, out _);
		game.Do("key R", "key.inputValue 3", "wait 1");
		Assert.Equal(600, Match.Hp(bob));
		Assert.True(Game.Get<key>().nsSprite[3].gameObject.activeSelf);   // the skill's button shows it unlearned
		Assert.Equal(0, me.skill[3].sTImer);
	}

	[Fact]
	public void ASkillWaitsForItsCooldownWhichCooldownReductionShortensUpToFortyPercent()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 0, out PlayerController bob, out _, out _);
		game.Do("key W", "wait 1", "key W", "wait 1");
		Assert.Equal(600 - 79.6, Match.Hp(bob), 1);   // one hit: the second press came within the 12 s cooldown
		Assert.InRange(me.skill[1].sTImer - PhotonNetwork.time, 7.8, 8.1);   // 12 s at level 1, 4 s ago
		me.status[7].value[0] = D.e("50");   // cooldown reduction 50 %, counted as 40 %
		game.Do("wait 10", "key W");
		Assert.InRange(me.skill[1].sTImer - PhotonNetwork.time, 6.5, 7.2);   // 7.2 s, half a second ago
	}

	[Fact]
	public void ASilencedCharacterCannotCastForThreeSeconds()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 0, out PlayerController bob, out PhotonPlayer bobPlayer, out _);
		PhotonStandIn.RpcFrom(bobPlayer, me.view, "Sendcc", me.view.viewID, (int)ccType.type_2, "");
		Assert.Equal("침묵", Game.Get<msg_mg>().detailLabel.text);
		game.Do("key W", "wait 1");
		Assert.Equal(600, Match.Hp(bob));
		game.Do("wait 2", "key W", "wait 1");
		Assert.Equal(600 - 79.6, Match.Hp(bob), 1);
	}
}
