/*
 * Moves a pooled bullet straight ahead. On its first qualifying trigger contact, only the
 * shooter's own client works out damage from table values and the shooter's status. That client
 * then sends hit, heal, sound and crowd-control messages, and the bullet goes back to pool slot 3
 * of its CharacterSkills. OnEnable arms a 0.55 second lifetime and clears the hit flag, and Update
 * translates the bullet each frame. removeObj ends whichever timer is pending and hands the object
 * back, while the hit flag keeps a second collider from dealing damage during the 0.1 second delay
 * before removal.
 */
using UnityEngine;

public class DamageProjectile : MonoBehaviour {
	/// <summary>
	/// Owner of the bullet: supplies the shooter's controller, team and status values, and the pool
	/// that removeObj returns this object to.
	/// </summary>
	public CharacterSkills skill;
	/// <summary>
	/// Forward travel in units per second; Update scales it by frame time, so at 10 a bullet covers
	/// about 5.5 units in its 0.55 second lifetime.
	/// </summary>
	public float speed = 10f;

	/// <summary>
	/// Set on the first player or Object contact so later triggers in the 0.1 seconds before
	/// removal are ignored; cleared in OnEnable because pooled objects are reused.
	/// </summary>
	bool hit;


	/// <summary>
	/// The remover check runs before the hit check, so an enemy interceptor cancels the bullet even
	/// after it has already hit something.
	/// </summary>
	void OnTriggerEnter(Collider coll) {

		// An interceptor from a team other than the shooter's cancels this bullet with a
		// sound and a particle effect.
		if (coll.CompareTag("remover") && coll.GetComponent<TargetedBullet>().Source.Controller.team != skill.Controller.team) {
			AudioSource.PlayClipAtPoint(GameManager.GetInst().effectChar[10].s1[1], transform.position, 1f);
			GameManager.GetInst().FuncAddParticle(2, transform.position, true);
			removeObj();
		}

		if (hit)
			return;
		
		// A player collider counts only when it is not the shooter's own controller; further down,
		// the bullet is consumed even when the inner checks send no damage, for example against a
		// teammate.
		if (coll.CompareTag("player") && this.skill.Controller != coll.GetComponent<PlayerController>()) {

			// Only the client that owns the shooter's view computes and sends the hit, and only
			// while the room is Playing, so the damage message is sent once rather than by every
			// client that sees the collision.
			if (this.skill != null && this.skill.Controller.view.isMine && GameManager.GetInst().roomState == roomState.Playing) {
				// Team 0 targets can always be hit; any other target must be on a different team
				// from the local player.
				if ((int)coll.transform.GetComponent<PlayerController>().team == 0 || GameManager.GetInst().LocalPlayerController.team != coll.transform.GetComponent<PlayerController>().team) {

					// Index into the table row's per-skill value lists for this bullet type; the
					// homing projectile uses 3.
					int hitskind = 2;

					// The row is picked by the local player's PlayerInfo[0], and the entry read
					// through d_string is a comma-separated list with one value per skill level.
					string[] sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",");
					float skillValue = 0;
					// With several entries, the level in sManager[hitskind] picks one counting
					// from 1: for "10,20,30" at level 2 the value is 20. A single entry applies at
					// every level.
					if (sbValue.GetLength(0) > 1) {
						skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind] )- 1]);
					} else {
						skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[0]);
					}

					// The sv1 list, read the same way, gives the percentage of the shooter's
					// status[1] value added to the base.
					sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",");
					float buff = 0;
					if (sbValue.GetLength(0) > 1) {
						buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
					} else {
						buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[0]);
					}

					// Damage is base + status[1] * buff * 0.01, passed through e before sending:
					// base 20, status 150 and buff 40 give 20 + 60 = 80.
					string p2_dmg = DataConverter.GetInst().e(skillValue + DataConverter.GetInst().d_float(this.skill.Controller.status[1].value[0]) * buff * 0.01f);

					string p1_viewID = coll.GetComponent<PlayerController>().SendHitFunc(coll.GetComponent<PlayerController>().view.viewID, p2_dmg, 1, this.skill.Controller.apply3());
					if (p1_viewID.Length > 0) { // 데미지가 들어갔을 경우에 흡혈이 되어야 한다.
						// Heal is the returned value times status[6] divided by 100: a returned 80
						// with status[6] at 10 heals 8, and a zero or negative result sends
						// nothing.
						float lifeSteal = (DataConverter.GetInst().d_float(p1_viewID) * DataConverter.GetInst().d_float(this.skill.Controller.status[6].value[0])) / 100f;
						if (lifeSteal > 0)
							this.skill.Controller.SendHealFunc(this.skill.Controller.view.viewID, DataConverter.GetInst().e(lifeSteal));
					}
					coll.GetComponent<PlayerController>().SendHitSoundFunc(coll.GetComponent<PlayerController>().view.viewID, System.Convert.ToInt32(this.skill.Controller.PlayerInfo[0]), "S", "2", 2);	//사운드 플레이
					GameManager.GetInst().FuncAddParticle(20, coll.GetComponent<PlayerController>().rootObj.transform.position, true);

					//cc적용
					sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[hitskind]), ",");
					float ccMulti = 0;
					if (sbValue.GetLength(0) > 1) {
						ccMulti = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
					} else {
						ccMulti = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[hitskind]), ",")[0]);
					}

					coll.transform.GetComponent<PlayerController>().SendccFunc(coll.transform.GetComponent<PlayerController>().view.viewID, ccType.type_5, DataConverter.GetInst().e(ccMulti));

				}
			}
                
            // Runs on every client for any non-shooter player contact, whether or not damage was
            // sent above.
            hit = true;
            // Both this call and the lifetime call from OnEnable may be pending; whichever runs
            // first cancels the other inside removeObj.
            Invoke("removeObj", 0.1f);
        } else if (coll.CompareTag("Object")) {
            // Objects get the same table-driven damage, heal and crowd control through
            // MobController, but with no room-state or team check.
            if (this.skill != null && this.skill.Controller.view.isMine) {
				int hitskind = 2;

				string[] sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",");
				float skillValue = 0;
				if (sbValue.GetLength(0) > 1) {
					skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
				} else {
					skillValue = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv0[hitskind]), ",")[0]);
				}

				sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",");
				float buff = 0;
				if (sbValue.GetLength(0) > 1) {
					buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
				} else {
					buff = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv1[hitskind]), ",")[0]);
				}

				string p2_dmg = DataConverter.GetInst().e(skillValue + DataConverter.GetInst().d_float(this.skill.Controller.status[1].value[0]) * buff * 0.01f);

				// MobController's hit call takes one argument fewer than the player version.
				string p1_viewID = coll.GetComponent<MobController>().SendHitFunc(coll.GetComponent<MobController>().view.viewID, p2_dmg, this.skill.Controller.apply3());
				if (p1_viewID.Length > 0) { // 데미지가 들어갔을 경우에 흡혈이 되어야 한다.
					float lifeSteal = (DataConverter.GetInst().d_float(p1_viewID) * DataConverter.GetInst().d_float(this.skill.Controller.status[6].value[0])) / 100f;
					if (lifeSteal > 0)
						this.skill.Controller.SendHealFunc(this.skill.Controller.view.viewID, DataConverter.GetInst().e(lifeSteal));
				}

				coll.GetComponent<MobController>().SendHitSoundFunc(coll.GetComponent<MobController>().view.viewID, System.Convert.ToInt32(this.skill.Controller.PlayerInfo[0]), "S", "2", 2);	//사운드 플레이
				GameManager.GetInst().FuncAddParticle(20, coll.GetComponent<MobController>().rootObj.transform.position, true);

				//cc적용
				sbValue = System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[hitskind]), ",");
				float ccMulti = 0;
				if (sbValue.GetLength(0) > 1) {
					ccMulti = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[hitskind]), ",")[DataConverter.GetInst().d_int(GameManager.GetInst().LocalPlayerController.sManager[hitskind]) - 1]);
				} else {
					ccMulti = System.Convert.ToSingle(System.Text.RegularExpressions.Regex.Split(DataConverter.GetInst().d_string(TableManager.GetInst().ciList[System.Convert.ToInt32(GameManager.GetInst().LocalPlayerController.PlayerInfo[0])].sv2[hitskind]), ",")[0]);
				}

				coll.transform.GetComponent<MobController>().SendccFunc(coll.transform.GetComponent<MobController>().view.viewID, ccType.type_5, DataConverter.GetInst().e(ccMulti));

			}

            // Object contacts consume the bullet on every client, as player contacts do.
            hit = true;
            Invoke("removeObj", 0.1f);
        }
    }

    /// <summary>
    /// Runs each time the pool reactivates the bullet: arms the 0.55 second lifetime and clears the
    /// hit flag left from its previous use.
    /// </summary>
    void OnEnable() {
        Invoke("removeObj", 0.55f);
        hit = false;
    }

    void Update() {
        // Moves along the bullet's own forward axis at speed units per second, independent of
        // frame rate.
        transform.Translate(Vector3.forward * speed * Time.deltaTime);
    }

    /// <summary>
    /// Reached from the lifetime timer, the post-hit delay or a remover contact; CancelInvoke
    /// clears any call still pending so it cannot return the object to pool slot 3 a second time.
    /// </summary>
    void removeObj() {
        CancelInvoke("removeObj");
        this.skill.pool[3].bulletPool.RemoveItem(gameObject);
    }
}
