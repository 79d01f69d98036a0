// The host's part of Unity for this game: builds the intro scene and scene "Game (2)" with the game's own
// components, gives inspector fields blank placeholders, registers the character prefabs, and runs frames.
// Scenes and art are not written: every inspector field gets a blank object of its type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	// The scene's manager objects, each with its component (the game's GetInst() singletons and screens).
	public static readonly Type[] Managers = {
		typeof(TableManager), typeof(DataConverter), typeof(UiManager), typeof(msg_mg), typeof(loading), typeof(channel),
		typeof(GameManager), typeof(LoginScreen), typeof(key), typeof(it), typeof(iv), typeof(kl), typeof(clan), typeof(board),
		typeof(profile), typeof(piv), typeof(pr), typeof(rCraft), typeof(bm), typeof(ms), typeof(ranking), typeof(roomlist),
		typeof(rl), typeof(menu), typeof(noticeManager), typeof(search_player), typeof(attend), typeof(review), typeof(rTime),
		typeof(account), typeof(history), typeof(swad), typeof(entry), typeof(fps), typeof(mp),
		typeof(CameraController), typeof(UIJoystick), typeof(mg_gate), typeof(ReportManager), typeof(Friend), typeof(ch_mg), typeof(adpop),
	};

	// Each character number's controller (the p_N class).
	public static readonly Type[] Controllers = {
		typeof(p_0), typeof(PlayerSkillController), typeof(PlayerSkillController3), typeof(PlayerSkills5), typeof(PlayerSkills6),
		typeof(p_5), typeof(PlayerSkills7), typeof(PlayerSkills8), typeof(PlayerCombat), typeof(PlayerSkills9), typeof(SkillController),
		typeof(SkillController2), typeof(PlayerSkills), typeof(SkillController3), typeof(PlayerSkillController2),
		typeof(Character15Controller), typeof(CharacterSkills), typeof(CharacterSkillController), typeof(SkillController4),
		typeof(PlayerSkills2), typeof(SkillController5), typeof(SkillController6), typeof(CharacterSkills2), typeof(SkillController7),
		typeof(PlayerSkills3), typeof(PlayerSkills4),
	};

	// Single inspector fields that the game's code assigns itself: the scene leaves them empty.
	static readonly HashSet<string> SetByCode = new HashSet<string>(("CharmTarget anim anim2 bar_hp controller doorTemp frontDoor " +
		"hitPosition obj player positionSprite rigid rootObj s0Target skin target view").Split(' '));
	// Fields of those names that the inspector does fill in these classes ("Class.field"), e.g. a projectile's spinning mesh.
	static readonly HashSet<string> InspectorSet = new HashSet<string> { "Bullet2.obj", "HomingBullet.obj", "ps_19_2.obj", "ps_21_wolf.anim", "pb_23_0.anim", "pp_24_passive.anim", "ExplosionTrap.obj", "pp_12_3.anim" };

	// Arrays are given this many blank elements, or the length the code needs ("Class.field").
	const int ArrayLength = 16;
	static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int> {
		{ "GameManager.baseSound", 18 }, { "GameManager.battleSound", 25 }, { "GameManager.effectChar", 26 }, { "GameManager.effectObject", 26 },
		{ "GameManager.addParticle", 48 }, { "GameManager.addPool", 48 }, { "GameManager.tColor", 7 }, { "pr.label", 10 },
		{ "clan.memberList", 35 }, { "ranking.clist", 26 }, { "mg_gate.gObj", 4 }, { "mg_gate.gPosObj", 4 },
		{ "rCraft.cSprite", 5 }, { "rCraft.cnSprite", 5 },
		{ "SkillThreeHitEffect.pieces", 1 },   // character 15's skill-3 strike: one piece flies out
		{ "Skill1Effect.pObj", 3 },   // character 16's three orbs (skill 1)
		// Shop rows and bag slots hold the item table's 8 stat options and 1 unique-effect line.
		{ "it_list.op", 8 }, { "it_list.uop", 1 }, { "iv_list.op", 8 }, { "iv_list.uop", 1 },
	};

	// Panels that the scene starts with hidden.
	static readonly HashSet<string> Hidden = new HashSet<string> { "UiManager.lobbyObj", "LoginScreen.obj[1]",
		"clan.obj[0]", "clan.obj[1]", "clan.tabObj[0]", "clan.tabObj[1]",
		"board.bObj[0]", "board.obj[1]", "swad.obj[0]", "noticeManager.noticeObj", "entry.obj[0]", "DataConverter.menuObj",
		"adpop.obj", "rTime.obj[1]", "rTime.r_obj[1]", "ReportManager.obj[0]",
		"GameManager.plObj[0]", "GameManager.entryPanel",
		// Pooled prefabs saved inactive: their pool activates each copy once, so OnEnable arms its timed blast once.
		"GameManager.addParticle[7]", "GameManager.addParticle[10]", "GameManager.addParticle[15]", "GameManager.addParticle[16]",
		"GameManager.addParticle[46]" };

	// Inspector objects that the code instantiates or looks components up on: the components they carry, by "Class.field".
	static readonly Dictionary<string, Type[]> Carries = new Dictionary<string, Type[]> {
		{ "rl.rlObj", new[] { typeof(rl_l) } }, { "bm.listObj", new[] { typeof(bm_list) } }, { "piv.listObj", new[] { typeof(pivList) } },
		{ "clan.memberObj", new[] { typeof(clan_member_list) } }, { "ch_list.sprite", new[] { typeof(UISprite), typeof(UIEventTrigger) } },
		{ "GameManager.rew_list", new[] { typeof(rew_list), typeof(UISprite) } },
		{ "rCraft.cSprite", new[] { typeof(UISprite), typeof(rCraft_list) } },
		// Spawn (PlayerController.createBar): the HP bar prefab and the minimap dot the code clones.
		{ "PlayerController.barObj", new[] { typeof(UIProgressBar), typeof(UIFollowTarget) } },
		{ "GameManager.positionObj", new[] { typeof(UISprite), typeof(minimapPoint) } },
		// The mob/map buff effect a player wears (PlayerController.SendMBuff).
		{ "PlayerController.mbObj", new[] { typeof(bf_effect) } },
		// Character 9's skill-0 projectile (PlayerSkills9.SendSkill_0).
		{ "PlayerSkills9.bullet[0]", new[] { typeof(Bullet2), typeof(BoxCollider) } },
		// Character 3: the attack's homing fire and the skill-1 shot.
		{ "PlayerSkills5.bullet[0]", new[] { typeof(ParticleSkillBullet), typeof(SphereCollider) } },
		{ "PlayerSkills5.bullet[1]", new[] { typeof(SkillBullet3), typeof(SphereCollider) } },
		// Character 4: the skill-0 shot that marks its target.
		{ "PlayerSkills6.bullet[0]", new[] { typeof(Projectile2), typeof(SphereCollider) } },
		// Character 6: the attack's and skill 2's homing shots and the bomb skill 3 plants on its targets.
		{ "PlayerSkills7.bullet[0]", new[] { typeof(BulletHitOne), typeof(SphereCollider) } },
		{ "PlayerSkills7.bullet[1]", new[] { typeof(BulletHitTwo), typeof(SphereCollider) } },
		{ "PlayerSkills7.bullet[2]", new[] { typeof(pb_6_3) } },
		// Character 7: the attack's dart, the skill-0 dart that silences, the trap of skill 3 and the blast it leaves.
		{ "PlayerSkills8.bullet[0]", new[] { typeof(Projectile3), typeof(SphereCollider) } },
		{ "PlayerSkills8.bullet[1]", new[] { typeof(SkillBullet4), typeof(SphereCollider) } },
		{ "PlayerSkills8.bullet[2]", new[] { typeof(ExplosionTrap) } }, { "ExplosionTrap.particle", new[] { typeof(TrapParticle) } },
		// Character 8: the attack's homing bolt, the skill-0 bolt that bursts around its target and the skill-2 orb, with the
		// blasts they leave.
		{ "PlayerCombat.bullet[0]", new[] { typeof(HomingBullet7), typeof(SphereCollider) } },
		{ "PlayerCombat.bullet[1]", new[] { typeof(Projectile8), typeof(SphereCollider) } },
		{ "PlayerCombat.bullet[2]", new[] { typeof(SphereBlastBullet) } },
		{ "Projectile8.particle", new[] { typeof(Skill0BulletAutoRemove) } }, { "SphereBlastBullet.particle", new[] { typeof(Skill2BulletAutoRemove) } },
		// Character 10: the third strike's projectile (skill 0) and the wall that removes enemy projectiles (skill 1).
		{ "SkillController.bullet[0]", new[] { typeof(DirectBullet), typeof(BoxCollider) } },
		{ "SkillController.bullet[1]", new[] { typeof(TargetedBullet), typeof(BoxCollider) } },
		// Character 12: the homing shot of skill 3 and the blast it leaves on the target (GameManager pool 7).
		{ "PlayerSkills.bullet[0]", new[] { typeof(HomingBullet), typeof(BoxCollider) } },
		{ "GameManager.addParticle[7]", new[] { typeof(pp_12_3) } },
		// Character 13: the shadow bolt (skill 0), the two shadows (skills 1 and 3) and the mark skill 3 hangs on its target (pool 10).
		{ "SkillController3.bullet[0]", new[] { typeof(ShadowBullet), typeof(BoxCollider) } },
		{ "SkillController3.bullet[1]", new[] { typeof(ShadowUnitOne) } }, { "SkillController3.bullet[2]", new[] { typeof(ShadowUnitThree) } },
		{ "GameManager.addParticle[10]", new[] { typeof(pp_13_3) } },
		// Character 14: the homing sword of the attack, the straight and piercing swords (skills 0 and 1), the homing sword
		// after the blink (skill 2), the great sword (skill 3), and the blink's trail (pool 13).
		{ "PlayerSkillController2.bullet[0]", new[] { typeof(HomingBullet3), typeof(BoxCollider) } },
		{ "PlayerSkillController2.bullet[1]", new[] { typeof(StraightBullet), typeof(BoxCollider) } },
		{ "PlayerSkillController2.bullet[2]", new[] { typeof(NonOwnerBullet), typeof(BoxCollider) } },
		{ "PlayerSkillController2.bullet[3]", new[] { typeof(HomingBullet2), typeof(BoxCollider) } },
		{ "PlayerSkillController2.bullet[4]", new[] { typeof(ForwardBullet), typeof(BoxCollider) } },
		{ "GameManager.addParticle[13]", new[] { typeof(TargetFollower) } },
		// Character 15: the last strike of skill 0 (pool 15) and the skill-3 follow-up strike with its flying piece (pool 16).
		{ "GameManager.addParticle[15]", new[] { typeof(SkillZeroHitEffect) } }, { "GameManager.addParticle[16]", new[] { typeof(SkillThreeHitEffect) } },
		// Character 16: the attack's bolt, the returning orb (skill 0), the orbs' homing shots (skill 1), the piercing bolt
		// (skill 2) and the homing bolts of the dashes (skill 3).
		{ "CharacterSkills.bullet[0]", new[] { typeof(StatusProjectile), typeof(BoxCollider) } },
		{ "CharacterSkills.bullet[1]", new[] { typeof(pb_16_0), typeof(CapsuleCollider) } },
		{ "CharacterSkills.bullet[2]", new[] { typeof(HomingBullet4), typeof(BoxCollider) } },
		{ "CharacterSkills.bullet[3]", new[] { typeof(DamageProjectile), typeof(BoxCollider) } },
		{ "CharacterSkills.bullet[4]", new[] { typeof(HomingProjectile), typeof(BoxCollider) } },
		// Character 17: the thrown blade of skill 2.
		{ "CharacterSkillController.bullet[0]", new[] { typeof(SkillBullet), typeof(BoxCollider) } },
		// Character 18: homing axe (attack), stocked axe (attack with stock), straight shot (skill 2), returning blade (skill 3),
		// and the axe that arcs off a stocked hit (GameManager pool 23).
		{ "SkillController4.bullet[0]", new[] { typeof(HomingProjectile2), typeof(SphereCollider) } },
		{ "SkillController4.bullet[1]", new[] { typeof(Skill18Bullet), typeof(SphereCollider) } },
		{ "SkillController4.bullet[2]", new[] { typeof(Projectile), typeof(SphereCollider) } },
		{ "SkillController4.bullet[3]", new[] { typeof(pb_18_3), typeof(CapsuleCollider) } },
		{ "GameManager.addParticle[23]", new[] { typeof(ArcParticle) } },
		// Character 19: the attack's bullet, the skill-0 shot, the skill-1 trap and the passive mark (GameManager pool 27).
		{ "PlayerSkills2.bullet[0]", new[] { typeof(Bullet), typeof(SphereCollider) } },
		{ "PlayerSkills2.bullet[1]", new[] { typeof(pb_19_0), typeof(SphereCollider) } },
		{ "PlayerSkills2.bullet[2]", new[] { typeof(pp_19_1) } },
		{ "GameManager.addParticle[27]", new[] { typeof(pp_19_passive) } },
		// Character 20: the bouncing skill-0 blade, the skill-3 sphere's homing hits and the skill-0 mark (GameManager pool 29).
		{ "SkillController5.bullet[0]", new[] { typeof(HomingProjectileA), typeof(SphereCollider) } },
		{ "SkillController5.bullet[1]", new[] { typeof(HomingProjectileB), typeof(SphereCollider) } },
		{ "GameManager.addParticle[29]", new[] { typeof(ParticleRemover) } },
		// Character 21: the attack's bullet, the skill-0 strikes, the skill-2 bolt, the wolf strike, the healing wisp, the
		// skill-2 mark (GameManager pool 31) and the skill-3 barrier (pool 32).
		{ "SkillController6.bullet[0]", new[] { typeof(HomingBullet5), typeof(SphereCollider) } },
		{ "SkillController6.bullet[1]", new[] { typeof(DamageProjectile2), typeof(SphereCollider) } },
		{ "SkillController6.bullet[2]", new[] { typeof(ControlProjectile), typeof(SphereCollider) } },
		{ "SkillController6.bullet[3]", new[] { typeof(WolfProjectile), typeof(SphereCollider) } },
		{ "SkillController6.bullet[4]", new[] { typeof(HealProjectile), typeof(SphereCollider) } },
		{ "GameManager.addParticle[31]", new[] { typeof(StackEffect) } },
		{ "GameManager.addParticle[32]", new[] { typeof(Skill3Effect), typeof(BoxCollider) } },
		// Character 22: the skill-0 thorn (on foot) and hook (mounted).
		{ "CharacterSkills2.bullet[0]", new[] { typeof(Skill0Bullet2), typeof(SphereCollider) } },
		{ "CharacterSkills2.bullet[1]", new[] { typeof(Skill0TrackingBullet), typeof(SphereCollider) } },
		// Character 23: the returning blade (skill 0; its own collider is collTemp), the rune (skill 1), the skill-3 mark on
		// the ground and the passive mark (GameManager pool 38).
		{ "SkillController7.bullet[0]", new[] { typeof(CapsuleCollider), typeof(pb_23_0) } },
		{ "SkillController7.bullet[1]", new[] { typeof(pb_23_1) } },
		{ "SkillController7.bullet[2]", new[] { typeof(pb_23_3) } },
		{ "GameManager.addParticle[38]", new[] { typeof(pp_23_passive) } },
		// Character 24: the attack's bolt, the skill-0 bolt, the bolt at a marked target and the mark (GameManager pool 43).
		{ "PlayerSkills3.bullet[0]", new[] { typeof(BulletController), typeof(SphereCollider) } },
		{ "PlayerSkills3.bullet[1]", new[] { typeof(pb_24_0), typeof(SphereCollider) } },
		{ "PlayerSkills3.bullet[2]", new[] { typeof(PassiveBulletController), typeof(SphereCollider) } },
		{ "GameManager.addParticle[43]", new[] { typeof(pp_24_passive) } },
		// Character 25: the attack's bullet, the skill-0 zone (its own collider is collTemp), the skill-1 shell, the rapid-fire
		// bullets (skill 3) and the shell's blast (GameManager pool 46).
		{ "PlayerSkills4.bullet[0]", new[] { typeof(HomingBullet6), typeof(SphereCollider) } },
		{ "PlayerSkills4.bullet[1]", new[] { typeof(BoxCollider), typeof(pb_25_0) } },
		{ "PlayerSkills4.bullet[2]", new[] { typeof(pb_25_1), typeof(SphereCollider) } },
		{ "PlayerSkills4.bullet[3]", new[] { typeof(pb_25_3), typeof(SphereCollider) } },
		{ "GameManager.addParticle[46]", new[] { typeof(PlayerParticle1) } },
	};

	public static readonly Dictionary<Type, Component> Scene = new Dictionary<Type, Component>();

	// Starts the game as Unity would: the intro scene first, which loads "Game (2)".
	public static void Start(string serverBase, string prefsFolder)
	{
		Engine.Reset();
		Engine.PrefsFolder = prefsFolder;
		TableManager.server = serverBase;
		Engine.RegisterScene("Game (2)", BuildGame);
		Engine.RegisterScene("Game", BuildIntro);   // the intro scene, which menu.reset loads again
		BuildIntro();
	}

	static void BuildIntro()
	{
		GameObject intro = new GameObject("intro");
		intro.SetActive(false);
		introScript script = intro.AddComponent<introScript>();
		Fill(script, intro.transform, 0);
		intro.SetActive(true);
	}

	static void BuildGame()
	{
		Scene.Clear();
		new GameObject("UI Root");
		new GameObject("UserInfo").AddComponent<UnityEngine.Advertisements.UserInfoStandIn>();
		List<GameObject> objects = new List<GameObject>();
		foreach (Type type in Managers) {
			GameObject go = new GameObject(type.Name);
			go.SetActive(false);
			Scene[type] = go.AddComponent(type);
			objects.Add(go);
		}
		// GameManager's RPCs (gStart, chatStore, StoreRoomInfo, ...) go through the scene view on its object.
		GameManager game = (GameManager)Scene[typeof(GameManager)];
		game.gameObject.AddComponent<PhotonView>();
		game.chObj = CharacterPrefabs();
		// The team coin total that ends a match (GameManager.updateScore0 -> ReportManager.rsOpen2): the start's choice, the
		// coins of the map's four gates (2 each).
		game.endScore = "8";
		// The countdown from the start (gStart) to the battle, in seconds: the start's choice (messages at <=10 and <=5 s).
		game.wTime = 10;
		foreach (KeyValuePair<Type, Component> entry in Scene)
			Fill(entry.Value, entry.Value.transform, 0);
		// The RP top-up popup: a scene object, though its field's name is one SetByCode leaves empty elsewhere.
		adpop topUp = (adpop)Scene[typeof(adpop)];
		topUp.obj = Child("obj", topUp.transform);
		// The joystick's thumb is the direction the player walks in (key.rotObj[1], read by PlayerController.FixedUpdate).
		((UIJoystick)Scene[typeof(UIJoystick)]).target = ((key)Scene[typeof(key)]).rotObj[1];
		// The crowd-control border over the screen starts unseen; its fade (GameManager.ccBorderTA) is the tween on it.
		game.ccBorder.alpha = 0;
		game.ccBorderTA = game.ccBorder.gameObject.AddComponent<TweenAlpha>();
		game.ccBorderTA.enabled = false;
		// Character 21's barrier (pool 32) is a 3-unit area tagged "p21_3_board", which SendHitFunc looks for.
		game.addParticle[32].tag = "p21_3_board";
		game.addParticle[32].GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
		foreach (string name in Hidden)
			Object(name).SetActive(false);
		// Character 15's skill-3 strike: its piece hits what it flies into (a trigger).
		foreach (pp_15_3_piece piece in Object("GameManager.addParticle[16]").GetComponent<SkillThreeHitEffect>().pieces)
			piece.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		MatchPlaces();
		// The result window fades in (GameManager.btn_ready resets its tween); its win and loss banners are in it.
		Object("ReportManager.obj[0]").AddComponent<TweenAlpha>();
		Object("ReportManager.obj[1]").transform.parent = Object("ReportManager.obj[0]").transform;
		Object("ReportManager.obj[2]").transform.parent = Object("ReportManager.obj[0]").transform;
		// Rows of two lists on one screen stand in the panel the code shows them with: the rune and skin stores (ms.openStore),
		// the free board (board.bObjOpen) and the match store's copy of the bag (it.open_store).
		Inside(((ms)Scene[typeof(ms)]).list, "ms.obj_store[0]");
		Inside(((ms)Scene[typeof(ms)]).skinList, "ms.obj_store[1]");
		Inside(((board)Scene[typeof(board)]).list, "board.bObj[0]");
		Inside(((iv)Scene[typeof(iv)]).store_list, "it.obj[0]");
		// Each champion ranking icon is named after its champion index: view_champ_rank sends that name.
		ranking champRanking = (ranking)Scene[typeof(ranking)];
		for (int i = 0; i < champRanking.clist.Length; i++)
			champRanking.clist[i].gameObject.name = i.ToString();
		// The five craft slots are named by their index, which rCraft_list.unset passes to rCraft.craftOUT.
		rCraft craft = (rCraft)Scene[typeof(rCraft)];
		for (int i = 0; i < craft.cSprite.Length; i++)
			craft.cSprite[i].gameObject.name = i.ToString();
		foreach (GameObject go in objects)
			go.SetActive(true);
	}

	static void Inside(Component[] rows, string panel)
	{
		Transform parent = Object(panel).transform;
		foreach (Component row in rows)
			row.transform.parent = parent;
	}

	// One prefab for each character: PhotonView, PlayerController, p_sync and that character's controller.
	static GameObject[] CharacterPrefabs()
	{
		GameObject[] prefabs = new GameObject[Controllers.Length];
		for (int i = 0; i < Controllers.Length; i++) {
			GameObject go = Prefab("ch_" + i, typeof(PhotonView), typeof(Rigidbody), typeof(CapsuleCollider), typeof(PlayerController), typeof(p_sync), Controllers[i]);
			go.tag = "player";
			PlayerValues(go, i);
			PlaceEffects(go.GetComponent(Controllers[i]));
			prefabs[i] = go;
		}
		// Character 10's skill-1 wall is a "remover": the projectiles of an enemy team that touch it are removed.
		prefabs[10].GetComponent<SkillController>().bullet[1].tag = "remover";
		// Character 7's trap is found by its tag when it goes off (PlayerSkills8.SendRemove).
		prefabs[7].GetComponent<PlayerSkills8>().bullet[2].tag = "teemo_trap";
		// Character 6's bomb is saved inactive: its OnEnable sets the blast's timer, once, when the pool hands it out.
		prefabs[6].GetComponent<PlayerSkills7>().bullet[2].SetActive(false);
		// Character 21's wolves (wolfObj[k], one a skin): network objects of their own that know their owner, go back to her
		// and guard the skill-1 zone while she stays within 8 units of it (SkillRange: the start's choice).
		SkillController6 wolves = prefabs[21].GetComponent<SkillController6>();
		foreach (ps_21_wolf wolf in wolves.wolfObj) {
			wolf.gameObject.AddComponent<PhotonView>();
			wolf.skillController = wolves;
			wolf.basePos = wolves.transform;
			wolf.SkillRange = 8;
			// The zone is found by its tag (SkillController6.UseSkillZero); its collider (coll) spans the 4.3 the wolf guards.
			wolf.zoneObj.tag = "p21_1_board";
			wolf.coll = wolf.zoneObj.gameObject.AddComponent<SphereCollider>();
			wolf.coll.isTrigger = true;
			wolf.coll.radius = 4.3f;
			wolf.coll.enabled = false;
		}
		foreach (KeyValuePair<int, RuntimeAnimatorController> states in AnimatorStates)
			SetController(prefabs[states.Key].transform, states.Value);
		// Character 24's lunge (sObj[2]) moves her own character.
		prefabs[24].GetComponent<PlayerSkills3>().sObj[2].GetComponent<ps_24_2>().p_ctr = prefabs[24].GetComponent<PlayerController>();
		return prefabs;
	}

	// The characters' animator controllers (assets not in src/) name the states whose clips the code lets run on.
	static readonly Dictionary<int, RuntimeAnimatorController> AnimatorStates = new Dictionary<int, RuntimeAnimatorController> {
		// character 6's spin runs until s_1_exit plays skill_1_1, 2 s on
		{ 6, new RuntimeAnimatorController().State("skill_1", 1, "skill_1") },
		// character 11's beam lasts as long as her state 11 and her damage reduction: 4 s
		{ 11, new RuntimeAnimatorController().State("skill_1", 4) },
		// character 20's sphere runs until its hitter's 14th pulse plays idle
		{ 20, new RuntimeAnimatorController().State("skill_3", 1, "skill_3") },
		// character 22's cast leads into her run, which goes on until the second press or the shadow's 8 s end it
		{ 22, new RuntimeAnimatorController().State("skill_3", 1, "skill_3_1").State("skill_3_1", 1, "skill_3_1") },
	};
	static void SetController(Transform t, RuntimeAnimatorController states)
	{
		foreach (Animator animator in t.GetComponents<Animator>())
			animator.runtimeAnimatorController = states;
		for (int i = 0; i < t.childCount; i++)
			SetController(t.GetChild(i), states);
	}

	// A character's skill effects (its controller's sObj[i]) start hidden, three levels below the character (character/skin/
	// anchor/effect), as their scripts walk transform.parent.parent.parent up to it; Effects gives an effect its scripts
	// ("Class.sObj[i]"; a collider among them is a trigger).
	static readonly Dictionary<string, Type[]> Effects = new Dictionary<string, Type[]> {
		{ "PlayerSkills9.sObj[1]", new[] { typeof(ps_9_1) } }, { "PlayerSkills9.sObj[2]", new[] { typeof(ps_9_2) } },
		{ "PlayerSkills9.sObj[3]", new[] { typeof(ps_9_3) } },
		// Character 0: the spin's hit check (skill 0) and the guard's sound (skill 2).
		{ "p_0.sObj[0]", new[] { typeof(ps_0_0) } }, { "p_0.sObj[2]", new[] { typeof(ps_0_2) } },
		// Character 1: the area hit (skill 0), the dash's hit (skill 1), the heal (skill 2) and the sound of skill 3.
		{ "PlayerSkillController.sObj[0]", new[] { typeof(Skill0AreaEffect) } }, { "PlayerSkillController.sObj[1]", new[] { typeof(Skill1TargetEffect) } },
		{ "PlayerSkillController.sObj[2]", new[] { typeof(HealSkillEffect) } }, { "PlayerSkillController.sObj[3]", new[] { typeof(SkillSoundEffect) } },
		// Character 2: the area hit that heals (skill 0) and the sounds of skills 2 and 3.
		{ "PlayerSkillController3.sObj[0]", new[] { typeof(Skill0AreaDamage) } }, { "PlayerSkillController3.sObj[2]", new[] { typeof(Skill2SoundPlayer) } },
		{ "PlayerSkillController3.sObj[3]", new[] { typeof(Skill3SoundPlayer) } },
		// Character 4: the follow-up dash of skill 0, the heal of skill 1, the slowing area of skill 2 and the sound of skill 3.
		{ "PlayerSkills6.sObj[0]", new[] { typeof(ps_4_0) } }, { "PlayerSkills6.sObj[1]", new[] { typeof(ps_4_1) } },
		{ "PlayerSkills6.sObj[2]", new[] { typeof(ps_4_2) } }, { "PlayerSkills6.sObj[3]", new[] { typeof(ps_4_3) } },
		// Character 5: the charge's hit (skill 0), the grenade (skill 1) and the sounds of skills 2 and 3.
		{ "p_5.sObj[0]", new[] { typeof(ps_5_0) } }, { "p_5.sObj[1]", new[] { typeof(ps_5_1) } },
		{ "p_5.sObj[2]", new[] { typeof(ps_5_2) } }, { "p_5.sObj[3]", new[] { typeof(ps_5_3) } },
		// Character 6: the sound of skill 0, the spin (skill 1), the sound of skill 2 and the area that plants bombs (skill 3),
		// which sends its RPCs through its own view.
		{ "PlayerSkills7.sObj[0]", new[] { typeof(EffectSoundPlayer) } }, { "PlayerSkills7.sObj[1]", new[] { typeof(ps_6_1) } },
		{ "PlayerSkills7.sObj[2]", new[] { typeof(ps_6_2) } }, { "PlayerSkills7.sObj[3]", new[] { typeof(PhotonView), typeof(AreaSkillEffect) } },
		// Character 7: the sounds of skills 0, 1 and 3.
		{ "PlayerSkills8.sObj[0]", new[] { typeof(SkillSound0) } }, { "PlayerSkills8.sObj[1]", new[] { typeof(SkillSound1) } },
		{ "PlayerSkills8.sObj[3]", new[] { typeof(SkillSound3) } },
		// Character 8: the sounds of skills 0 and 2 and the heals of skills 1 and 3.
		{ "PlayerCombat.sObj[0]", new[] { typeof(SkillSoundPlayer) } }, { "PlayerCombat.sObj[1]", new[] { typeof(ps_8_1) } },
		{ "PlayerCombat.sObj[2]", new[] { typeof(ps_8_2) } }, { "PlayerCombat.sObj[3]", new[] { typeof(ps_8_3) } },
		{ "SkillController.sObj[0]", new[] { typeof(ps_10_0) } }, { "SkillController.sObj[1]", new[] { typeof(ps_10_1) } },
		{ "SkillController.sObj[2]", new[] { typeof(ps_10_2) } }, { "SkillController.sObj[3]", new[] { typeof(ps_10_3) } },
		{ "SkillController2.sObj[0]", new[] { typeof(BeamSoundFollower) } }, { "SkillController2.sObj[1]", new[] { typeof(BeamHealer), typeof(AudioSource) } },
		{ "SkillController2.sObj[2]", new[] { typeof(OneShotSound) } }, { "SkillController2.sObj[3]", new[] { typeof(SkillAnimator) } },
		{ "PlayerSkills.sObj[0]", new[] { typeof(ps_12_0) } }, { "PlayerSkills.sObj[1]", new[] { typeof(ps_12_1) } },
		{ "PlayerSkills.sObj[2]", new[] { typeof(ps_12_2) } }, { "PlayerSkills.sObj[3]", new[] { typeof(ps_12_3) } },
		{ "SkillController3.sObj[0]", new[] { typeof(ps_13_0) } }, { "SkillController3.sObj[1]", new[] { typeof(ps_13_1) } },
		{ "SkillController3.sObj[2]", new[] { typeof(ps_13_2) } }, { "SkillController3.sObj[3]", new[] { typeof(ps_13_3) } },
		{ "PlayerSkillController2.sObj[0]", new[] { typeof(SwordEffectSoundOne) } }, { "PlayerSkillController2.sObj[1]", new[] { typeof(SwordEffectSoundTwo) } },
		{ "PlayerSkillController2.sObj[2]", new[] { typeof(SwordHitSoundEffect) } }, { "PlayerSkillController2.sObj[3]", new[] { typeof(SwordTimedEffect) } },
		{ "Character15Controller.sObj[0]", new[] { typeof(ps_15_0) } }, { "Character15Controller.sObj[1]", new[] { typeof(ps_15_1) } },
		{ "Character15Controller.sObj[2]", new[] { typeof(ps_15_2) } }, { "Character15Controller.sObj[3]", new[] { typeof(ps_15_3) } },
		{ "CharacterSkills.sObj[0]", new[] { typeof(Skill0Effect) } }, { "CharacterSkills.sObj[1]", new[] { typeof(Skill1Effect) } },
		{ "CharacterSkills.sObj[2]", new[] { typeof(Skill2Effect) } }, { "CharacterSkills.sObj[3]", new[] { typeof(Skill3Effect2) } },
		{ "CharacterSkillController.sObj[0]", new[] { typeof(Skill17StartSound) } }, { "CharacterSkillController.sObj[1]", new[] { typeof(Skill17WildAttack) } },
		{ "CharacterSkillController.sObj[2]", new[] { typeof(Skill17SecondSound) } }, { "CharacterSkillController.sObj[3]", new[] { typeof(Skill17LoopEffect) } },
		// Character 19: the transformed skill-1 strike and the skill-2 heal / transformed damage field.
		{ "PlayerSkills2.sObj[1]", new[] { typeof(ps_19_1) } }, { "PlayerSkills2.sObj[2]", new[] { typeof(BoxCollider), typeof(ps_19_2) } },
		// Character 20: the skill-3 sphere that pulses hits around her.
		{ "SkillController5.sObj[3]", new[] { typeof(Char20SphereHitter) } },
		// Character 22: the mounted charge's hit area (skill 2) and the shadow that leaps at a target (skill 3).
		{ "CharacterSkills2.sObj[2]", new[] { typeof(BoxCollider), typeof(ps_22_2) } }, { "CharacterSkills2.sObj[3]", new[] { typeof(ps_22_3) } },
		// Character 24: the skill-2 lunge at the target.
		{ "PlayerSkills3.sObj[2]", new[] { typeof(ps_24_2) } },
	};

	static void PlaceEffects(Component controller)
	{
		FieldInfo field = controller.GetType().GetField("sObj");
		if (field == null || field.FieldType != typeof(GameObject[]))
			return;
		Transform skin = Child("skin", controller.transform).transform;
		Transform anchor = Child("anchor", skin).transform;
		// setSkin moves each effect under its skin's anchor (positionList[k].position[i]): those sit on the skin too.
		if (controller.GetType().GetField("positionList")?.GetValue(controller) is Array places)
			foreach (object place in places)
				foreach (GameObject spot in (GameObject[])place.GetType().GetField("position").GetValue(place))
					spot.transform.parent = skin;
		GameObject[] effects = (GameObject[])field.GetValue(controller);
		for (int i = 0; i < effects.Length; i++) {
			effects[i].transform.parent = anchor;
			effects[i].SetActive(false);
			if (Effects.TryGetValue(controller.GetType().Name + ".sObj[" + i + "]", out Type[] types))
				foreach (Type t in types)
					Fill(effects[i].AddComponent(t), effects[i].transform, 2);
			foreach (Collider c in effects[i].GetComponents<Collider>())
				c.isTrigger = true;
		}
	}

	// The inspector values of a character prefab's PlayerController and p_sync: its own view, body and collider, the
	// character number (PlayerInfo[0]), 8 stats of 4 values (current, level base, items, runes), the basic attack and
	// 4 skills, 6 player and 6 match info slots, the kill reward (P, XP) and the points and XP paid every second.
	// The amounts are the start's choice: the scene that held them is not in src/.
	static void PlayerValues(GameObject go, int charNo)
	{
		PlayerController pc = go.GetComponent<PlayerController>();
		pc.view = go.GetComponent<PhotonView>();
		pc.rigid = go.GetComponent<Rigidbody>();
		pc.collider = go.GetComponent<CapsuleCollider>();
		pc.status = new PlayerController.Status[8];
		for (int i = 0; i < pc.status.Length; i++)
			pc.status[i] = new PlayerController.Status { value = new[] { "", "", "", "" } };
		pc.attack = new PlayerController.Skill { sTime = "" };
		pc.skill = new PlayerController.Skill[4];
		for (int i = 0; i < pc.skill.Length; i++)
			pc.skill[i] = new PlayerController.Skill { sTime = "" };
		pc.sManager = new string[4];
		pc.PlayerInfo = new[] { charNo.ToString(), "", "", "", "", "" };
		pc.GameInfo = new[] { "", "", "", "", "", "" };
		pc.Rewards = new PlayerController.Reward { list = new[] { "300", "100" } };
		pc.tPoint = "10";
		pc.xPoint = "5";
		pc.pointGap = 1;
		pc.xpGap = 1;
		p_sync sync = go.GetComponent<p_sync>();
		sync.rigidbody = pc.rigid;
		sync.anim = pc;
	}

	// A prefab asset (not in the scene) carrying these components, their fields filled.
	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		Engine.RegisterPrefab(name, go);
		foreach (Type type in components)
			Fill(go.AddComponent(type), go.transform, 1);
		return go;
	}

	// Gives each empty inspector field of a component a blank object of its type, as the scene file would.
	public static void Fill(object target, Transform parent, int depth)
	{
		if (depth > 3)
			return;
		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
			// An array the class creates with its length (new GameObject[2]) holds the inspector's objects: blank ones.
			if (field.GetValue(target) is Array made && made.Length > 0 && made.GetValue(0) == null && typeof(UnityEngine.Object).IsAssignableFrom(made.GetType().GetElementType()))
				for (int i = 0; i < made.Length; i++)
					made.SetValue(Blank(made.GetType().GetElementType(), field.Name + "[" + i + "]", parent, depth, Carried(target, field, i)), i);
			if (field.GetValue(target) != null || field.IsInitOnly)
				continue;
			Type type = field.FieldType;
			if (type.IsArray) {
				Type element = type.GetElementType();
				int length = ArrayLengths.TryGetValue(target.GetType().Name + "." + field.Name, out int n) ? n : ArrayLength;
				Array array = Array.CreateInstance(element, length);
				for (int i = 0; i < length; i++)
					array.SetValue(Blank(element, field.Name + "[" + i + "]", parent, depth, Carried(target, field, i)), i);
				field.SetValue(target, array);
			} else if (type == typeof(string)) {
				field.SetValue(target, string.Empty);
			} else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				field.SetValue(target, Activator.CreateInstance(type));
			} else if (!SetByCode.Contains(field.Name) || InspectorSet.Contains(target.GetType().Name + "." + field.Name)) {
				field.SetValue(target, Blank(type, field.Name, parent, depth, Carried(target, field)));
			}
		}
	}

	// A blank object for one field: a scene manager is linked, engine objects are made empty, plain serialized classes filled.
	// An array element's own entry ("Class.field[i]") comes before the array's ("Class.field").
	static Type[] Carried(object target, FieldInfo field, int index = -1)
	{
		if (index >= 0 && Carries.TryGetValue(target.GetType().Name + "." + field.Name + "[" + index + "]", out Type[] one))
			return one;
		Carries.TryGetValue(target.GetType().Name + "." + field.Name, out Type[] types);
		return types;
	}

	static object Blank(Type type, string name, Transform parent, int depth, Type[] carries)
	{
		if (Scene.TryGetValue(type, out Component manager))
			return manager;
		if (type == typeof(string))
			return string.Empty;   // a serialized string array holds "" elements, never null
		if (carries != null) {
			GameObject carrier = type == typeof(GameObject) ? Prefab(parent.name + "." + name, carries) : Child(name, parent);
			if (type != typeof(GameObject))
				foreach (Type t in carries)
					Fill(carrier.GetComponent(t) ?? carrier.AddComponent(t), carrier.transform, depth + 1);
			// A carried collider is a projectile's or effect's trigger (the code reacts in OnTriggerEnter).
			foreach (Collider c in carrier.GetComponents<Collider>())
				c.isTrigger = true;
			return type == typeof(GameObject) ? carrier : (object)carrier.GetComponent(type);
		}
		if (type == typeof(GameObject))
			return Child(name, parent);
		if (type == typeof(Transform))
			return Child(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type)) {
			// A single field of one of the game's own components is a reference the code sets; array elements are rows.
			if (type.IsAbstract || type.Assembly != typeof(GameObject).Assembly && !name.EndsWith("]"))
				return null;
			// A component the object itself carries (e.g. an effect's own trigger collider) is the one its field names.
			if (!name.EndsWith("]") && parent.GetComponent(type) is Component own)
				return own;
			GameObject go = Child(name, parent);
			Component c = go.AddComponent(type);
			Fill(c, go.transform, depth + 1);
			return c;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)) && type.GetConstructor(Type.EmptyTypes) != null) {
			object value = Activator.CreateInstance(type);
			Fill(value, parent, depth + 1);
			return value;
		}
		return type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	// The scene object of an inspector field, "Class.field" or "Class.field[i]".
	public static GameObject Object(string name)
	{
		string[] parts = name.Split('.');
		object value = Scene.Values.First(c => c.GetType().Name == parts[0]);
		// Each further part is a field, maybe indexed: "clan.studyList[0].input[0]".
		for (int i = 1; i < parts.Length; i++)
			value = Member(value, parts[i]);
		return value is Component c2 ? c2.gameObject : (GameObject)value;
	}

	// One part of such a path: the field, or its element when indexed ("input[0]").
	public static object Member(object owner, string part)
	{
		object value = owner.GetType().GetField(part.Split('[')[0]).GetValue(owner);
		return part.EndsWith("]") ? ((Array)value).GetValue(Index(part)) : value;
	}

	public static int Index(string part)
	{
		return int.Parse(part.Substring(part.IndexOf('[') + 1).TrimEnd(']'));
	}

	// The battle map's places the match code walks into (their spots are the start's choice; the map is not in src/):
	// the shop's trigger (tag "Store"), the two warp portals (GameManager.portalObj[0] and [1], tag "portal"), the coins'
	// pickups, a map buff, a fog zone, the ground, the main camera and the mobs.
	static void MatchPlaces()
	{
		GameManager game = (GameManager)Scene[typeof(GameManager)];
		Trigger(new GameObject("store"), "Store", new Vector3(0, 0, 30), 4);
		// The stacking penalty by how many copies of an item the 6 bag slots hold: one counts fully, each more 10 % less.
		game.dupPanelty = new[] { 0f, 1f, 0.9f, 0.8f, 0.7f, 0.6f, 0.5f };
		Trigger(game.portalObj[0], "portal", new Vector3(-30, 0, 0), 1);
		Trigger(game.portalObj[1], "portal", new Vector3(30, 0, 0), 1);
		// Each dropped coin (GameManager.crList) is picked up by touching its child tagged "Core".
		foreach (CapturePoint coin in game.crList) {
			Trigger(Child("core", coin.transform), "Core", coin.transform.position, 0.5f);
			coin.gameObject.SetActive(false);
		}
		// A map buff pickup (tag "Buff"): buff 21 (+20 damage) for 90 s.
		Trigger(new GameObject("buff"), "Buff", new Vector3(0, 0, -30), 1).gameObject.AddComponent<Buff>().type = 21;
		// A fog zone (a collider tagged "Fog"; its parent's name tells zones apart): 6 x 6 units.
		Trigger(Child("fog", new GameObject("fog0").transform), "Fog", new Vector3(0, 0, -15), 6);
		// The ground: layer 8 (PlayerController.manager_shadow's ground check, mp's click raycast), its top at y = 0.
		GameObject ground = new GameObject("ground");
		ground.layer = 8;
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		((mp)Scene[typeof(mp)]).layer = 1 << 8;
		// The main camera on the rig that follows the player (CameraController.trans[0]), 10 units up, looking down.
		GameObject eye = Child("Main Camera", ((CameraController)Scene[typeof(CameraController)]).trans[0]);
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		eye.transform.localPosition = new Vector3(0, 10, 0);
		eye.transform.rotation = Quaternion.Euler(90, 0, 0);
		Mobs();
	}

	// Three mobs (tag "Object", a scene PhotonView with MobController and m_sync), one of each type, away from the spawn points,
	// under a parent as on the map (the code walks to transform.parent), and the map's four gates (mg_gate): gate mobs (GATESW,
	// named "GATE" as m_sync knows them) of type 0 around the centre, (-5, -5), (5, -5), (-5, 5) and (5, 5), each under its
	// parent mg_gate.gObj[n], with its marker mg_gate.gPosObj[n] and the coin it shows while it stands (gObjcoin; a blank).
	// A gate drops a coin of 2 where it falls (SendCRCreateFunc). Mobs: HP (current, max) 200, gates 300; attack 20, armour 0;
	// a kill pays 100 P and 50 XP.
	static void Mobs()
	{
		GameObject parent = new GameObject("mobs");
		// The HP bar the mobs clone (MobController.createBar reads the name label from its second child).
		GameObject bar = new GameObject("mob bar");
		bar.SetActive(false);
		bar.AddComponent<UIProgressBar>();
		Child("back", bar.transform);
		Child("name", bar.transform).AddComponent<UILabel>();
		Fill(bar.AddComponent<UIFollowTarget>(), bar.transform, 1);
		for (int i = 0; i < 3; i++)
			Mob(Child("mob" + i, parent.transform), "mob" + i, new Vector3(-20 + 6 * i, 0, 35), (MobType)i, bar, "200").gameObject.SetActive(true);
		mg_gate gates = (mg_gate)Scene[typeof(mg_gate)];
		for (int n = 0; n < gates.gObj.Length; n++) {
			gates.gObj[n].transform.position = new Vector3(n % 2 == 0 ? -5 : 5, 0, n < 2 ? -5 : 5);
			MobController gate = Mob(Child("GATE", gates.gObj[n].transform), "gate" + n, gates.gObj[n].transform.position, MobType.type_0, bar, "300");
			gate.GATESW = true;
			gates.gPosObj[n].transform.position = gate.transform.position;
			gate.gameObject.SetActive(true);
		}
	}

	// One mob, inactive until the caller has set it up.
	static MobController Mob(GameObject go, string name, Vector3 at, MobType type, GameObject bar, string hp)
	{
		go.SetActive(false);
		go.tag = "Object";
		go.AddComponent<PhotonView>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<Animator>();
		MobController mob = go.AddComponent<MobController>();
		mob.mName = name;
		mob.mType = type;
		mob.barObj = bar;
		mob.colliderTemp = go.AddComponent<CapsuleCollider>();
		mob.status = new[] { new MobController.Status { value = new[] { hp, hp } },
			new MobController.Status { value = new[] { "20" } }, new MobController.Status { value = new[] { "0" } } };
		mob.RewardData = new MobController.Reward { list = new[] { "100", "50" } };
		mob.rootObj = Child("root", go.transform);   // where hit particles show
		Fill(mob, go.transform, 1);
		go.transform.position = at;   // placed once its own objects stand on it, as in its prefab
		m_sync sync = go.AddComponent<m_sync>();
		sync.rigid = go.GetComponent<Rigidbody>();
		sync.anim = mob;
		return mob;
	}

	static Collider Trigger(GameObject go, string tag, Vector3 position, float size)
	{
		go.tag = tag;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(size, 2, size);
		box.isTrigger = true;
		return box;
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}
}
