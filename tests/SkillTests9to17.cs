// Characters 9 to 17 in a started match: each one's basic attack and skills 0-3 fired at bob, and the rules they rest on.
using System.Linq;
using UnityEngine;

public class SkillTests9to17
{
	static DataConverter D { get { return DataConverter.GetInst(); } }

	// alice plays the champion against bob (champion 0) one unit in front of her, at in-match level 6 with skills 0-3 learned;
	// her runes take away the 5 % crit chance of every level, so that each hit deals its table value.
	static PlayerController Start(Game game, int champion, out PlayerController enemy, out PhotonPlayer bob)
	{
		PlayerController me = Match.Start(game, champion, 0, out enemy, out bob);
		me.status[3].value[3] = D.e("-5");
		me.SendxpFunc(D.e("1000"));
		game.Do("key.btn_sp 0", "key.btn_sp 1", "key.btn_sp 2", "key.btn_sp 3");
		return me;
	}

	// bob's client reports his HP (Sendi0: current, base, items, runes).
	static void BobHp(PlayerController enemy, PhotonPlayer bob, int hp)
	{
		string u = D.unit[0];
		PhotonStandIn.RpcFrom(bob, enemy.view, "Sendi0", hp + u + hp + u + "0" + u + "0");
	}

	// A key pressed for one frame, then that many seconds of game time.
	static void Press(string key, float seconds)
	{
		Program.Do("key " + key);
		Engine.Run(seconds);
	}

	static float Buff(PlayerController p, bf_type type)
	{
		string v = p.bfCheck(type);
		return v.Length > 0 ? D.d_float(v) : 0;
	}

	static float MaxHp(PlayerController p)
	{
		return D.d_float(p.max_value0());
	}

	[Fact]
	public void Character9ThrowsSlowingBladesSpinsAndBuffsHerAttackAndHealing()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 9, out PlayerController enemy, out PhotonPlayer bob);
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		Press("A", 0.5f);
		Assert.Equal(5000 - 74, Match.Hp(enemy));   // attack 74 at level 6
		Press("Q", 0.5f);   // the blade: 6 % of bob's 5000 HP, and a 1 s slow of 20 %
		Assert.Equal(5000 - 74 - 300, Match.Hp(enemy));
		Assert.Equal(new[] { "12 1/20" }, got.Calls);
		Press("E", 0.5f);   // +20 attack for 5 s, and 4 % of alice's own max HP
		Assert.Equal(20, Buff(me, bf_type.type_c9_s2));
		float hit = MaxHp(me) * 0.04f;
		Assert.Equal(5000 - 374 - hit, Match.Hp(enemy), 2);
		Press("A", 0.5f);
		Assert.Equal(5000 - 374 - hit - 94, Match.Hp(enemy), 2);
		BobHp(enemy, bob, 5000);
		Press("W", 0.1f);   // the spinning ring hits at once for 48 + 40 % of attack 74, every 0.5 s for 4 s
		Assert.Equal(5000 - 77.6f, Match.Hp(enemy), 2);
		Engine.Run(0.5f);
		Assert.Equal(5000 - 2 * 77.6f, Match.Hp(enemy), 2);
		float hp = Match.Hp(me);
		Press("R", 1.1f);   // 12 s: 10 % of her max HP as healing over time (8.3 % of it a second) and +20 speed
		Assert.Equal(MaxHp(me) * 0.1f, Buff(me, bf_type.type_c9_s3), 2);
		Assert.Equal(20, Buff(me, bf_type.TimedBuff));
		Assert.Equal(hp + 2 * MaxHp(me) * 0.1f * 0.083f, Match.Hp(me), 2);
	}

	static float Attack(PlayerController p)
	{
		return D.d_float(p.status[1].value[0]);
	}

	// bob's client streams his character's place: state, position and yaw (p_sync).
	static void BobAt(PlayerController enemy, Vector3 position, float yaw)
	{
		PhotonStandIn.QueueSerialized(enemy.view, 0, position, yaw);
		Engine.Run(1.5f);
	}

	[Fact]
	public void Character10StrikesTwiceThenKnocksUpRaisesAWallDashesAndFinishesAnAirborneEnemy()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 10, out PlayerController enemy, out PhotonPlayer bob);
		SkillController c = me.GetComponent<SkillController>();
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		float hp = 5000;
		hp -= Attack(me);
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy));
		// skill 0: two strikes of 40 + 40 % of attack (the second lights the stack), then the third is a projectile that knocks up
		for (int i = 1; i <= 3; i++) {
			hp -= 40 + Attack(me) * 0.4f;
			Press("Q", 0.5f);
			Assert.Equal(hp, Match.Hp(enemy), 2);
			Assert.Equal(i % 3, c.s0Count);
			Assert.Equal(i == 2, c.skill0StackEffect.activeSelf);
			Engine.Run(7.5f);   // the level-1 cooldown of 8 s
		}
		Assert.Equal(new[] { "2 " }, got.Calls);
		// skill 1: a wall glides 2 units ahead and stands for 4 s
		Vector3 ahead = me.transform.position + me.transform.forward * 2;
		Press("W", 1);
		GameObject wall = c.pool[1].bulletPool.Cast<GameObject>().Single();
		Assert.Equal("remover", wall.tag);
		Assert.True(Vector3.Distance(ahead, wall.transform.position) < 0.1f);
		Engine.Run(3);
		Assert.Empty(c.pool[1].bulletPool.Cast<GameObject>());
		// skill 2: a dash forward that cuts for 60 + 45 % of attack
		float z = me.transform.position.z;
		hp -= 60 + Attack(me) * 0.45f;
		Press("E", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.True(Vector3.Distance(me.transform.position, new Vector3(me.transform.position.x, 0, z)) > 2);
		// skill 3 reaches only an enemy in the air: alice appears behind him, lifts him twice, then strikes 150 + 60 % of attack
		Press("R", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		BobAt(enemy, me.transform.position + me.transform.forward + Vector3.up * 2, 180);
		Vector3 behind = enemy.transform.position + new Vector3(0, -enemy.transform.position.y, 1);
		hp -= 150 + Attack(me) * 0.6f;
		Press("R", 1);
		Assert.True(Vector3.Distance(behind, me.transform.position) < 0.1f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal(new[] { "2 ", "2 4", "2 4", "2 -10" }, got.Calls);
	}

	// bob leaves while he hangs in the air under her finisher: she is free to act again.
	[Fact]
	public void Character10IsFreeAgainWhenTheEnemyOfHerFinisherLeavesMidAir()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 10, out PlayerController enemy, out PhotonPlayer bob);
		BobAt(enemy, me.transform.position + me.transform.forward + Vector3.up * 2, 180);
		game.Do("key R", "leave bob", "wait 1");
		Assert.Equal(0, me.state);
	}

	// bob (character 15) sends his skill-3 strike at alice (character 10) through her wall: on her client too the wall, an
	// enemy's remover to him, ends it.
	[Fact]
	public void Character15sStrikeEndsOnTheEnemysWallOnHerClientToo()
	{
		using Game game = new Game();
		PlayerController me = Match.Start(game, 10, 15, out PlayerController enemy, out PhotonPlayer bob);
		me.SendxpFunc(D.e("1000"));
		game.Do("key.btn_sp 1");
		Press("W", 0.2f);
		PhotonStandIn.RpcFrom(bob, enemy.view, "SendSkill_3_hit", me.transform.eulerAngles.y + 180, enemy.transform.position.x, enemy.transform.position.z);
		GameObject strike = GameManager.GetInst().addPool[16].particleObj.Cast<GameObject>().Single();
		Engine.Run(0.5f);
		Assert.True(strike.activeSelf);
		Assert.False(strike.GetComponent<SkillThreeHitEffect>().pieces[0].gameObject.activeSelf);
	}

	[Fact]
	public void Character11ChainsABeamHealsUnderCoverAndSpeedsHerAttacksWithABonusEveryFourthHit()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 11, out PlayerController enemy, out PhotonPlayer bob);
		BobHp(enemy, bob, 5000);
		float hp = 5000;
		for (int i = 0; i < 3; i++) {
			hp -= Attack(me);
			Press("A", 1.1f);
			Assert.Equal(hp, Match.Hp(enemy), 2);
		}
		hp -= Attack(me) * 1.5f;   // the fourth attack on a target adds a second hit of half damage
		Press("A", 1.1f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 0: the beam hits 44 + 40 % of attack and makes alice immune while it runs
		hp -= 44 + Attack(me) * 0.4f;
		Press("Q", 0.3f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal(0, Buff(me, bf_type.type_c5_s1));
		Assert.Contains(bf_type.type_c5_s1, me.bfList);
		Engine.Run(1);
		// skill 1: damage reduction for 4 s and, each second of it, a heal of 55 + 40 % of attack
		float mine = Match.Hp(me);
		Press("W", 2);
		Assert.Equal(1, Buff(me, bf_type.type_dr));
		Assert.Equal(mine + 2 * (55 + Attack(me) * 0.4f), Match.Hp(me), 2);
		// skill 2: for 5 s each attack adds 66 + 45 % of attack
		Press("E", 0.5f);
		Assert.Contains(bf_type.type_c11_s2, me.bfList);
		hp = Match.Hp(enemy) - Attack(me) - 66 - Attack(me) * 0.45f;
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 3: burst mode for 7 s: +60 speed and attack speed +1.5, so attacks follow each other faster
		Press("R", 1);
		Assert.Equal(60, Buff(me, bf_type.TimedBuff));
		Assert.Equal(1.5f, Buff(me, bf_type.AttackSpeedBuff));
		hp = Match.Hp(enemy) - 2 * (Attack(me) + 66 + Attack(me) * 0.45f);
		Press("A", 0.45f);   // 1 / (0.92 + 1.5) s apart instead of 1 / 0.92
		Press("A", 0.3f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
	}

	[Fact]
	public void Character12DashesThroughEmpowersHerNextBlowSlashesAndMarksWithAHomingBlast()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 12, out PlayerController enemy, out PhotonPlayer bob);
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		float hp = 5000 - Attack(me);
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 0: a dash through bob for attack + 36 + 40 % of attack
		float z = me.transform.position.z;
		hp -= Attack(me) + 36 + Attack(me) * 0.4f;
		Press("Q", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.True(Vector3.Distance(me.transform.position, new Vector3(me.transform.position.x, 0, z)) > 2);
		// skill 1: for 5 s the attack adds 45 + 40 % of attack + 5 % of the HP bob has lost
		BobAt(enemy, me.transform.position + me.transform.forward, 0);
		Press("W", 0.5f);
		hp -= Attack(me) + 45 + Attack(me) * 0.4f + (5000 - hp) * 0.05f;
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 2: immune for 0.7 s, then a slash around her for 54 + 45 % of attack that slows (1 s, 20 %)
		Press("E", 0.3f);
		Assert.Contains(bf_type.type_c5_s1, me.bfList);
		hp -= 54 + Attack(me) * 0.45f;
		Engine.Run(0.7f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal(new[] { "12 1/20" }, got.Calls);
		// skill 3: a homing shot leaves a blast on bob that goes off 1.3 s later: 135 + 60 % of attack, knock-up and slow
		BobAt(enemy, me.transform.position + me.transform.forward * 2, 0);
		hp -= 135 + Attack(me) * 0.6f;
		Press("R", 1.5f);
		Assert.Equal(hp + 135 + Attack(me) * 0.6f, Match.Hp(enemy), 2);
		Engine.Run(0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal(new[] { "12 1/20", "2 ", "12 1.5/30" }, got.Calls);
	}

	[Fact]
	public void Character13ThrowsAShadowBoltSlowsAroundHerSwapsWithHerShadowAndMarksAnEnemyThatBursts()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 13, out PlayerController enemy, out PhotonPlayer bob);
		SkillController3 c = me.GetComponent<SkillController3>();
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		float hp = 5000 - Attack(me);
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 0: a shadow bolt for 48 + 40 % of attack
		hp -= 48 + Attack(me) * 0.4f;
		Press("Q", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 2: a blow around her for 72 + 45 % of attack that slows (1 s, 20 %)
		hp -= 72 + Attack(me) * 0.45f;
		Press("E", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal(new[] { "12 1/20" }, got.Calls);
		// skill 1: a shadow walks 3.5 units ahead; pressed again, alice swaps places with it
		Vector3 ahead = me.transform.position + me.transform.forward * 3.5f;
		Press("W", 1);
		Vector3 shadow = c.SkillOneShadows[0].transform.position;
		Assert.True(Vector3.Distance(ahead, shadow) < 0.3f);   // it stops within 0.3 of the spot
		Vector3 start = me.transform.position;
		Press("W", 0.5f);
		Assert.True(Vector3.Distance(shadow, me.transform.position) < 0.1f);
		Assert.True(Vector3.Distance(start, c.SkillOneShadows[0].transform.position) < 0.1f);
		// skill 3: she rushes to bob and marks him; 2.85 s later the mark bursts for 180 + 60 % of attack + 1.5 % of the damage
		// dealt to him meanwhile
		BobAt(enemy, me.transform.position + me.transform.forward * 3, 0);
		Press("R", 1.6f);   // she sets off when the 1 s cast ends, at 7 units a second
		Assert.True(Vector3.Distance(me.transform.position, enemy.transform.position) < 1);
		Assert.Single(c.exObj);
		hp = Match.Hp(enemy) - Attack(me);
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		hp -= 180 + Attack(me) * 0.6f + Attack(me) * 0.015f;
		Engine.Run(2.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
	}

	[Fact]
	public void Character14FlingsSwordsBlinksAheadWithAHomingSwordAndLaunchesAGreatSword()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 14, out PlayerController enemy, out PhotonPlayer bob);
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		float hp = 5000 - Attack(me);
		Press("A", 1);   // the attack is a homing sword
		Assert.Equal(hp, Match.Hp(enemy), 2);
		hp -= 38 + Attack(me) * 0.4f;   // skill 0: a straight sword
		Press("Q", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		hp -= 48 + Attack(me) * 0.4f;   // skill 1: a piercing sword
		Press("W", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 2: she blinks 3.5 units ahead and a homing sword flies back at bob
		Vector3 ahead = me.transform.position + me.transform.forward * 3.5f;
		hp -= 57 + Attack(me) * 0.45f;
		Press("E", 1);
		Assert.True(Vector3.Distance(ahead, me.transform.position) < 0.1f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 3: after a 1.1 s wind-up a great sword flies ahead for 142 + 60 % of attack
		BobAt(enemy, me.transform.position + me.transform.forward * 2, 0);
		hp -= 142 + Attack(me) * 0.6f;
		Press("R", 2);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Empty(got.Calls);
	}

	[Fact]
	public void Character15ChargesThreeTimesStunsAroundHerHealsOnADashAndEmpowersAFollowUpStrike()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 15, out PlayerController enemy, out PhotonPlayer bob);
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		float hp = 5000 - Attack(me);
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 0: three charges within 4 s; the first two cut 40 + 40 % of attack, the last one knocks up
		for (int i = 0; i < 3; i++) {
			BobAt(enemy, me.transform.position + me.transform.forward, 0);
			hp = Match.Hp(enemy) - 40 - Attack(me) * 0.4f;
			Press("Q", 1);
			Assert.Equal(hp, Match.Hp(enemy), 2);
		}
		Assert.Equal(new[] { "2 7" }, got.Calls);
		// skill 1: a stunning blow around her for 50 + 40 % of attack
		BobAt(enemy, me.transform.position + me.transform.forward, 0);
		hp = Match.Hp(enemy) - 50 - Attack(me) * 0.4f;
		Press("W", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal("5 1", got.Calls.Last());
		// skill 2: a dash that heals her 60 + 45 % of attack
		float mine = Match.Hp(me) + 60 + Attack(me) * 0.45f;
		Press("E", 0.5f);
		Assert.Equal(mine, Match.Hp(me), 2);
		// skill 3: attack +20 % for 5 s; pressed again after 1 s, a strike flies out for 150 + 60 % of the raised attack
		// + 5 % of the HP bob has lost
		BobAt(enemy, me.transform.position + me.transform.forward, 0);
		Press("R", 1);
		Assert.Equal(20, Buff(me, bf_type.type_c15_s3));
		hp = Match.Hp(enemy) - 150 - Attack(me) * 1.2f * 0.6f - (5000 - Match.Hp(enemy)) * 0.05f;
		Press("R", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		hp = Match.Hp(enemy) - Attack(me) * 1.2f;   // the attack too is raised by 20 %
		Press("A", 0.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
	}

	[Fact]
	public void Character16ThrowsAReturningOrbFiresHerOrbitingOrbsCharmsAndDashesThreeTimesWithHomingBolts()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 16, out PlayerController enemy, out PhotonPlayer bob);
		RpcLog got = enemy.gameObject.AddComponent<RpcLog>();
		BobHp(enemy, bob, 5000);
		float hp = 5000 - Attack(me);
		Press("A", 1);   // the attack is a bolt
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 0: an orb flies 4.5 units out and comes back, cutting 44 + 40 % of attack each way
		hp -= 44 + Attack(me) * 0.4f;
		Press("Q", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		hp -= 44 + Attack(me) * 0.4f;
		Engine.Run(1.5f);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 1: three orbs circle her and each fires at bob for 55 + 40 % of attack
		hp -= 3 * (55 + Attack(me) * 0.4f);
		Press("W", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skill 2: a bolt for 66 + 45 % of attack that charms bob for 1 s
		hp -= 66 + Attack(me) * 0.45f;
		Press("E", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal(new[] { "6 1" }, got.Calls);
		// skill 3: a dash, then two more within 10 s, each sending a homing bolt at everyone within 3 units: 165 + 60 % of attack
		for (int i = 0; i < 3; i++) {
			BobAt(enemy, me.transform.position + me.transform.forward, 0);
			Vector3 start = me.transform.position;
			hp = Match.Hp(enemy) - 165 - Attack(me) * 0.6f;
			Press("R", 1.2f);
			Assert.Equal(hp, Match.Hp(enemy), 2);
			Assert.True(Vector3.Distance(start, me.transform.position) > 2);
		}
		Press("R", 1.2f);   // a fourth press waits for the cooldown
		Assert.Equal(hp, Match.Hp(enemy), 2);
	}

	[Fact]
	public void Character17FillsHerWildGaugeWithSkillsVanishesDashesOutOfStealthAndUnleashesAWildSkill()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 17, out PlayerController enemy, out PhotonPlayer bob);
		CharacterSkillController c = me.GetComponent<CharacterSkillController>();
		BobHp(enemy, bob, 5000);
		float hp = 5000 - Attack(me);
		Press("A", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		// skills 0, 1 and 2 each add one point of wild gauge: 36 + 40 %, 45 + 40 % and (a thrown blade) 54 + 45 % of attack
		hp -= 36 + Attack(me) * 0.4f;
		Press("Q", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		hp -= 45 + Attack(me) * 0.4f;
		Press("W", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Contains(bf_type.type_c17_s1, me.bfList);
		hp -= 54 + Attack(me) * 0.45f;
		Press("E", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.Equal("야생 : 3", GameManager.GetInst().keyScript.stackLabel.text);
		// skill 3: stealth for 7 s, +60 speed; an attack from stealth dashes at bob and ends it, and for 5 s after it the
		// gauge gains a point every 1.1 s
		Press("R", 1);
		Assert.Contains(bf_type.type_hide, me.bfList);
		Assert.Equal(60, Buff(me, bf_type.TimedBuff));
		hp -= Attack(me);
		Press("A", 1);
		Assert.Equal(hp, Match.Hp(enemy), 2);
		Assert.DoesNotContain(bf_type.type_hide, me.bfList);
		Assert.Contains(bf_type.type_c17_s3, me.bfList);
		Engine.Run(1.2f);
		Assert.Equal("야생 : 5", GameManager.GetInst().keyScript.stackLabel.text);
		Assert.True(Game.Get<key>().secondSkillObj[0].activeSelf);
		// a full gauge turns skill 0 into its wild form, without cooldown: attack speed +20 and attack +3 % for 5 s
		BobAt(enemy, me.transform.position + me.transform.forward, 0);
		hp = Match.Hp(enemy);
		Press("Q", 1);
		Assert.True(Match.Hp(enemy) < hp);
		Assert.Equal(20, Buff(me, bf_type.AttackSpeedBuff));
		Assert.Equal(3, Buff(me, bf_type.type_c15_s3));
		Assert.False(Game.Get<key>().secondSkillObj[0].activeSelf);   // the gauge was spent
	}

	// The rules every skill rests on, shown with character 9's blade (6 % of bob's 600 HP): a skill fires only once learned,
	// then waits for its cooldown (8 s at level 1), and bob's silence (2 s) holds it back.
	[Fact]
	public void ASkillFiresOnlyOnceLearnedWaitsForItsCooldownAndIsHeldBackBySilence()
	{
		using Game game = new Game();
		PlayerController me = Match.Start(game, 9, 0, out PlayerController enemy, out PhotonPlayer bob);
		me.status[3].value[3] = D.e("-5");
		Press("Q", 1);
		Assert.Equal(600, Match.Hp(enemy));
		game.Do("key.btn_sp 0");
		Press("Q", 1);
		Assert.Equal(564, Match.Hp(enemy));
		Press("Q", 1);
		Assert.Equal(564, Match.Hp(enemy));
		Engine.Run(10);   // Q is ready again
		PhotonStandIn.RpcFrom(bob, me.view, "Sendcc", me.view.viewID, 3, "2");
		Assert.Equal("침묵", Game.Get<msg_mg>().detailLabel.text);
		Press("Q", 1);
		Assert.Equal(564, Match.Hp(enemy));
		Engine.Run(1);
		Press("Q", 1);
		Assert.Equal(528, Match.Hp(enemy));
	}

	// Character 11's burst mode: a kill while it runs extends it by 1 s and takes 10 % off the cooldowns still running.
	[Fact]
	public void Character11sKillInBurstModeExtendsItAndShortensHerOtherCooldowns()
	{
		using Game game = new Game();
		PlayerController me = Start(game, 11, out PlayerController enemy, out PhotonPlayer bob);
		SkillController2 c = me.GetComponent<SkillController2>();
		Press("W", 0.5f);
		Press("R", 0.5f);
		double burst = c.sTimer[3];
		BobHp(enemy, bob, 50);
		double left = me.skill[1].sTImer - PhotonNetwork.time - 0.2;   // the kill lands 0.2 s after the press
		Press("A", 0.5f);
		Assert.Equal("1", D.d_string(me.GameInfo[4]));   // alice's kills
		Assert.Equal(burst + 1, c.sTimer[3], 3);
		Assert.Equal(left * 0.9, me.skill[1].sTImer - PhotonNetwork.time + 0.3, 1);
	}
}
