// One class, two names: half of the files use the short names and half the readable ones.
// The class keeps the name under which it is defined; the other name is an alias of it.

// Managers and controllers
global using KeyInput = key;
global using StoreManager = it;
global using InventoryManager = iv;
global using ClanManager = clan;
global using KillLog = kl;

// Character controllers (p_N = character N's controller)
global using p_4 = PlayerSkills6;
global using p_6 = PlayerSkills7;
global using p_10 = SkillController;
global using p_12 = PlayerSkills;
global using p_13 = SkillController3;
global using p_16 = CharacterSkills;
global using p_18 = SkillController4;
global using p_19 = PlayerSkills2;
global using p_22 = CharacterSkills2;
global using p_23 = SkillController7;
global using p_24 = PlayerSkills3;
global using p_25 = PlayerSkills4;

// Projectiles and effects
global using BulletController2 = pb_6_3;
global using SkillProjectile = ps_4_0;
global using ParticleEffect = pp_12_3;
global using ShadowDamageTracker = pp_13_3;
global using Skill3Projectile = ps_13_3;
global using Skill0Bullet = pb_16_0;
global using SkillThreeBullet = pb_18_3;
global using SkillBullet2 = pb_19_0;
global using GroundEffect = pp_19_1;
global using Skill3Projectile2 = ps_22_3;
global using SkillZeroBullet = pb_23_0;
global using SkillOneBullet = pb_23_1;
global using SkillThreeBullet2 = pb_23_3;
global using BulletSkill0 = pb_24_0;
global using ParticleSkill2 = ps_24_2;
global using PlayerBullet0 = pb_25_0;
global using PlayerBullet1 = pb_25_1;
global using PlayerBullet3 = pb_25_3;
